/*
 * Turns touches on a GUITexture into a joystick vector. Start registers the joystick with
 * GUIEventParser, which passes touch phases to setEvent. While a finger is down, setEvent reports
 * the offset from the pad centre through onPressed and swaps in the pressed texture. On release it
 * restores the default texture and fires onEnded. OnGUI draws an optional cursor texture clamped
 * inside the pad circle, and rect and center are recomputed whenever position is set or
 * swipeByHorizontal mirrors the pad.
 */
using UnityEngine;

public class GUIJoystick : MonoBehaviour, GUIEvent {

	public delegate void Pressed(Vector2 vector);
	public delegate void Ended();

	public event Pressed onPressed = null;
	public event Ended onEnded = null;

	public int priority = 0;
	public Texture presedTexture = null;
	public Texture cursorTexture = null;

	private Texture defaultTexture;
	private GUITexture joyTexture;
	private Rect rect;
	private Vector2 center;
	private Color guiColor;
	private float radius;
	private float offset;
	
	private Rect cursorRect;
	private Vector2 lastPosition;
	private bool needDrawCursor;
	private bool isClickable;
	private bool isShowed;

	public Vector2 position {
		set{
			Rect r = joyTexture.pixelInset;
			r.x = (int)value.x;
			r.y = (int)value.y;
			joyTexture.pixelInset = r;
			// rect and center must be refreshed here, since getRect and setEvent read these cached
			// values rather than the texture.
			rect = joystickRect;
			
			center = new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2);
			if(cursorTexture != null){
				offset = cursorTexture.width / 2;
				radius = rect.width / 2;
			}
		}
		get{
			return new Vector2(joyTexture.pixelInset.x, joyTexture.pixelInset.y);
		}
	}
	
	/// <summary>
	/// Screen-space area is the pixel inset shifted by the viewport position scaled to the screen,
	/// e.g. inset x 10 with transform x 0.5 on a 960-wide screen gives x 490.
	/// </summary>
	private Rect joystickRect {
		get {
			return  new Rect(
				joyTexture.pixelInset.x + Screen.width * gameObject.transform.position.x, 
				joyTexture.pixelInset.y + Screen.height * gameObject.transform.position.y,
				joyTexture.pixelInset.width, 
				joyTexture.pixelInset.height);
		}
	}
	
	/// <summary>
	/// guiColor keeps twice the texture alpha for the OnGUI cursor: setting 0.5 gives the texture
	/// alpha 0.5 and the cursor alpha 1.0.
	/// </summary>
	public float alpha {
		get {
			return guiColor.a / 2;
		}
		set {
			Color color = joyTexture.color;
			color.a = value;
			joyTexture.color = color;
			guiColor.a = value * 2;
		}
	}
	
	public bool clickable {
		get {
			return isClickable;
		}
		set {
			isClickable = value;
		}
	}

	public bool show {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
		}
	}

	void Awake () {
		useGUILayout = false;
		joyTexture = guiTexture;
		defaultTexture = joyTexture.texture;
		rect = joystickRect;
		center = new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2);
		
		isShowed = true;
		isClickable = true;
		needDrawCursor = false;
		guiColor = GUI.color;
		
		if(cursorTexture != null){
			offset = cursorTexture.width / 2;
			radius = rect.width / 2;
		}
	}
	
	void Start (){
		GUIEventParser.addElement(this);
	}
	
	void OnGUI (){
		if(alpha > 0 && needDrawCursor){
			GUI.color = guiColor;
			GUI.DrawTexture(cursorRect, cursorTexture);
		}
	}

	public void destroy() {
		GUIEventParser.removeElement(this);
		Destroy(gameObject);
	}
	
	public int getPriority() {
		return priority;
	}
	
	public Rect getRect() {
		// When clicks are disabled, a zero-size rect is returned, so the pad covers no touch area.
		return (isShowed && isClickable) ? rect : new Rect(0,0,0,0);
	}
	
	public bool setEvent (int fingerId, TouchPhase phase, Vector2 position, Vector2 delta){
		switch(phase){
			case TouchPhase.Began:
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				if(isClickable){
					if(presedTexture != null && joyTexture.texture != presedTexture){
						joyTexture.texture = presedTexture;
					}
					// The offset is taken from the pad centre, e.g. a touch at (120, 80) with
					// center (100, 100) sends (20, -20).
					if(onPressed != null)
						onPressed(position - center);
					
					// needDrawCursor is set as a side effect of the test, and the cursor rect is
					// recalculated only when the finger has moved, storing the new lastPosition in
					// the same step.
					if((needDrawCursor = (cursorTexture != null)) && lastPosition != position)
						cursorRect = calcCursorRect(lastPosition = position);
				}
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				if(joyTexture.texture != defaultTexture){
					joyTexture.texture = defaultTexture;
				}
				if(onEnded != null)
					onEnded();
				
				if(cursorTexture != null)
					needDrawCursor = false;
				break;
		}
	    return true;
	}
	
	/// <summary>
	/// Mirrors the pad to the other side of the screen: viewport x becomes 1 - x and the inset x
	/// becomes -x - width. An inset at 20 with width 100 becomes -120, so the pad keeps the same
	/// distance from the opposite edge.
	/// </summary>
	public void swipeByHorizontal(){
		Vector3 vector = transform.localPosition;
		transform.localPosition = new Vector3(1 - vector.x, vector.y, vector.z);
		Rect r = joyTexture.pixelInset;
		r.x *= -1;
		r.x -= r.width;
		joyTexture.pixelInset = r;
		rect = joystickRect;
		center = new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2);
	}
	
	/// <summary>
	/// If the touch is farther than radius - offset from center, the vector is scaled back to that
	/// length. With radius 50 and offset 16, a touch 60 px away is pulled in to 34 px in the same
	/// direction. The y is flipped to GUI top-down space, and offset centres the texture on the
	/// point.
	/// </summary>
	private Rect calcCursorRect (Vector2 point){
		Vector2 vector = center - point;
		float length = Vector2.Distance(center, point);
		
		if(length > radius - offset){
			vector /= length;
			length = radius - offset;
			vector *= length;
		}
		
		return new Rect(center.x - vector.x - offset, Screen.height - center.y + vector.y - offset,
			cursorTexture.width, cursorTexture.height);
	}
}
