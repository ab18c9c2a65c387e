/*
 * Converts raw touch phases into gesture events: touch, tap, long touch, swipe between objects,
 * drag, swipe-to point and two-finger zoom. setEvent keeps per-finger state in a Touches instance
 * and raycasts from the main camera against layerMask to find the object under a finger. When a
 * ray hits nothing, the point is projected with getLength, which scales the camera height by the
 * screen angle of the finger. Start registers the pad with GUIEventParser, and getRect reports the
 * pad area or an empty rect while disabled.
 */
using UnityEngine;

public class GUITouchPad : MonoBehaviour, GUIEvent{
	
	public delegate void Swipe(GameObject startElement, GameObject endElement, Vector3 point);
	public delegate void Tap(GameObject element, Vector3 point);
	public delegate void Moved(Vector3 point, Vector3 delta);
	public delegate void Touch(GameObject element, Vector3 point);
	public delegate void LongTouch(GameObject element, Vector3 point);
	public delegate void SwipeTo(Vector3 point);
	public delegate void TouchCanceled(GameObject element);
	public delegate void Zoom(float koef);
	
	public event Swipe onSwipe = null;
	public event Moved onMoved = null;
	public event Zoom onZoom = null;
	public event Tap onTap = null;
	public event Touch onTouch = null;
	public event LongTouch onLongTouch = null;
	public event SwipeTo onSwipeTo = null;
	public event TouchCanceled onTouchCanceled = null;

	/// <summary>
	/// Number of Stationary events counted before long-touch and hold-swipe checks run; the editor
	/// uses a larger count.
	/// </summary>
	private static int stationaryDelay = (Application.platform == RuntimePlatform.OSXEditor) ? 40 : 6;
	/// <summary>
	/// Half-size in pixels of the square around the current point that the start point must fall in
	/// for a tap or long touch.
	/// </summary>
	private static float tapDelta = 20;
	
	public Vector2 offset;
	public Vector2 size;
	public int priority = 0;
	
	private int tick;
	private Touches touches;
	private Rect rect;
	private int layerMask;
	private bool isDisable;
	
	/// <summary>
	/// Reference point and per-pixel angles for getLength: 70 degrees spread over the width and 60
	/// over the height, in radians.
	/// </summary>
	private Vector2 screenPointOffset = new Vector2(Screen.width / 2, Screen.height / 6);
	private Vector2 screenPointFactor = new Vector2(Mathf.Deg2Rad * (70f / Screen.width), Mathf.Deg2Rad * (60f / Screen.height));
	
	public bool disable{
		get {
			return isDisable;
		}
		set {
			isDisable = value;
		}
	}
	
	public int mask {
		set {
			layerMask = value;
		}
	}
	
	/// <summary>
	/// Offset is a screen fraction and size is in pixels, so offset (0.5, 0) with size (200, 100)
	/// on a 960-wide screen gives x 480.
	/// </summary>
	private Rect padRect {
		get {
			return  new Rect(
				Screen.width * offset.x, 
				Screen.height * offset.y,
				size.x, 
				size.y);
		}
	}
	
	void Awake () {
		isDisable = false;	
		rect = padRect;
		touches = new Touches();
	}
	
	void Start (){
		GUIEventParser.addElement(this);
	}
	
	public void destroy() {
		GUIEventParser.removeElement(this);
		Destroy(gameObject);
	}

	public int getPriority(){
		return priority;
	}

	public Rect getRect() {
		return isDisable ? new Rect(0,0,0,0) : rect;
	}

	public bool setEvent (int fingerId, TouchPhase phase, Vector2 position, Vector2 delta){
		switch(phase){
			case TouchPhase.Began:
				GameObject obj = null;
				// A further finger clears the object of every tracked touch, raising
				// onTouchCanceled for each, and is itself added without a raycast. A multi-finger
				// gesture therefore carries no object.
				if(touches.count > 0){
					foreach(Touches.Touch other in touches.list){
						if(onTouchCanceled != null)
							onTouchCanceled(other.gameObject);
						other.gameObject = null;
					}
					touches.add(fingerId, position, delta, obj);
				}
				else{
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay(new Vector3(position.x, position.y, 0));
					if(Physics.Raycast(ray, out hit, 500, layerMask)){
						obj = hit.collider.gameObject;
						if(onTouch != null)
							onTouch(obj, position);
					}
					touches.add(fingerId, position, delta, obj);
				}
				// Began, Moved and Ended reset the shared stationary counter; Canceled does not.
				tick = 0;
				break;
			case TouchPhase.Moved:
				// A Moved event for an untracked finger only registers that finger.
				if(touches.update(fingerId, position, delta)){
					if(touches.count > 1){
						if(onZoom != null)
							onZoom(touches.delta);
					}
					else{
						GameObject elem = touches.get(fingerId).gameObject;
						// Dragging from an object sends the world point under the finger to
						// onSwipeTo and returns early, so onMoved is skipped.
						if(elem != null && onSwipeTo != null){
							Ray ray = Camera.main.ScreenPointToRay(new Vector3(position.x, position.y, 0));
							onSwipeTo(ray.GetPoint(getLength(position, Camera.main.transform.position.y)));
							return true;
						}
						if(onMoved != null)
							onMoved(position, delta);
					}
				}
				else{
					touches.add(fingerId, position, delta, null);
				}
				tick = 0;
				break;
			case TouchPhase.Stationary:				
				// tick is shared by all fingers, so these checks run on every stationaryDelay-th
				// Stationary event, e.g. the 6th and 12th on a device.
				if(++tick % stationaryDelay == 0){
					Touches.Touch touch = touches.get(fingerId);
					if(touch != null){
						if(onLongTouch != null){
							if(touch.gameObject != null){
								Rect r = new Rect(position.x - tapDelta, position.y - tapDelta, tapDelta * 2, tapDelta * 2);
								// The break leaves the switch before the removal below. The touch
								// stays tracked, so the long touch can fire again after another
								// stationaryDelay events.
								if(touch.start == position || r.Contains(touch.start)){
									Ray ray = Camera.main.ScreenPointToRay(new Vector3(position.x, position.y, 0));
									onLongTouch(touch.gameObject, ray.GetPoint(getLength(position, Camera.main.transform.position.y)));
									break;
								}
							}
							else if(onTouchCanceled != null)
								onTouchCanceled(touch.gameObject);
						}
						
						// A finger held still after starting on an object is treated as a swipe
						// ending under it. The touch is then removed, so its Ended event raises
						// nothing.
						if(onSwipe != null && touch.gameObject != null){
							Ray ray = Camera.main.ScreenPointToRay(new Vector3(position.x, position.y, 0));
							RaycastHit hit;
							if(Physics.Raycast(ray, out hit, 500, layerMask)){
								onSwipe(touch.gameObject, hit.collider.gameObject, hit.point);
							}
							else{
								onSwipe(touch.gameObject, null, ray.GetPoint(getLength(position, Camera.main.transform.position.y)));
							}
						}
						touches.remove(fingerId);
					}
				}
				break;
			case TouchPhase.Canceled:
				if(onTouchCanceled != null && touches.get(fingerId) != null)
					onTouchCanceled(touches.get(fingerId).gameObject);
				touches.remove(fingerId);
				break;
			case TouchPhase.Ended:
				Touches.Touch t = touches.get(fingerId);
				if(t != null){
					// Ending within tapDelta of the start counts as a tap. onTap gets the touched
					// object only if the ray hits that same object; otherwise it gets null with
					// the hit or projected point.
					Rect r = new Rect(position.x - tapDelta, position.y - tapDelta, tapDelta * 2, tapDelta * 2);
					if(t.start == position || r.Contains(t.start)){
						if(onTap != null){
							Ray ray = Camera.main.ScreenPointToRay(new Vector3(position.x, position.y, 0));
							RaycastHit hit;
							if(Physics.Raycast(ray, out hit, 500, layerMask)){
								if(t.gameObject == hit.collider.gameObject){
									onTap(t.gameObject, hit.point);
								}
								else{
									onTap(null, hit.point);
								}
							}
							else{								
								onTap(null, ray.GetPoint(getLength(position, Camera.main.transform.position.y)));
							}
						}
					}
					else if(t.gameObject != null && onSwipe != null){	
						Ray ray = Camera.main.ScreenPointToRay(new Vector3(position.x, position.y, 0));
						RaycastHit hit;						
						if(Physics.Raycast(ray, out hit, 500, layerMask)){
							onSwipe(t.gameObject, hit.collider.gameObject, hit.point);
						}
						else{							
							onSwipe(t.gameObject, null, ray.GetPoint(getLength(position, Camera.main.transform.position.y)));
						}
					}
					touches.remove(fingerId);
				}
				tick = 0;
				break;
		}
		return true;
	}
	
	/// <summary>
	/// Divides camera height minus one by the cosines of the finger's horizontal and vertical
	/// angles from screenPointOffset. At that point both cosines are 1, so a camera at height 11
	/// gives 10.
	/// </summary>
	private float getLength(Vector2 point, float height){		
		return ((height - 1) / Mathf.Cos(screenPointFactor.x * (point.x - screenPointOffset.x))) / Mathf.Cos(screenPointFactor.y * (point.y - screenPointOffset.y));
	}
}
