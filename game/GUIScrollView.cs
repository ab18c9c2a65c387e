/*
 * Draws the content of a GUIContent component found on container inside a GUI scroll view placed
 * over this object's hidden GUITexture. Drags delivered to setEvent shift scrollPosition, and
 * OnGUI passes that to BeginScrollView and stores back whatever the scroll view returns.
 */
using UnityEngine;

public class GUIScrollView : MonoBehaviour, GUIEvent{
	
	public GUISkin skin;
	public int priority = 0;
	public GameObject container;
	
	private GUIContent content;
	/// <summary>
	/// rect is the draw area in GUI top-down coordinates, while touchRect is the same area in
	/// bottom-up screen coordinates and is what getRect reports.
	/// </summary>
	private Rect rect;
	private Rect touchRect;
	private Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Moved deltas are multiplied by this, so a delta of (0, 5) scrolls 10 pixels.
	/// </summary>
	private float sensitivity = 2;
	
	private Rect guiScrollViewRect {
		get {
			return  new Rect(
				guiTexture.pixelInset.x + Screen.width * gameObject.transform.position.x, 
				guiTexture.pixelInset.y + Screen.height * gameObject.transform.position.y,
				guiTexture.pixelInset.width, 
				guiTexture.pixelInset.height);
		}
	}
	
	void Awake(){
		useGUILayout = false;
		touchRect = guiScrollViewRect;
		rect = createRect();
		
		guiTexture.enabled = false;
	}
	
	void Start (){
		GUIEventParser.addElement(this);
		
		if(container != null){
			content = (GUIContent)container.GetComponent(typeof(GUIContent));
		}
	}
	
	void OnGUI (){
		// Nothing is drawn until Start has found a GUIContent on container.
		if(content != null){
			GUI.skin = skin;
						
			scrollPosition = GUI.BeginScrollView(rect, scrollPosition, content.getRect());
			content.onDraw();
			GUI.EndScrollView();
		}
	}
	
	public void destroy() {
		GUIEventParser.removeElement(this);
		Destroy(gameObject);
	}
	
	public bool setEvent(int fingerId, TouchPhase phase, Vector2 position, Vector2 delta){
		switch(phase){
			case TouchPhase.Began:
				break;
			case TouchPhase.Moved:
				scrollPosition += delta * sensitivity;
				break;
			case TouchPhase.Ended:
				break;
		}
		return true;
	}
	
	public Rect getRect() {
		return gameObject.active ? touchRect : new Rect();
	}
	
	public int getPriority() {
		return priority;
	}
	
	private Rect createRect(){
		Rect r = new Rect(
			guiTexture.pixelInset.x + Screen.width * gameObject.transform.position.x, 
			guiTexture.pixelInset.y + Screen.height * gameObject.transform.position.y,
			guiTexture.pixelInset.width, 
			guiTexture.pixelInset.height);
		
		// Flips y into GUI top-down space: a 100-high rect at y 50 on a 640-high screen becomes y
		// 490.
		r.y = Screen.height - r.height - r.y;
		return r;
	}
}
