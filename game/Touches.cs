/*
 * Tracks active fingers in an array indexed by finger id, sized GUIEventParser.FINGERS, and keeps
 * a running count. Each Touch holds its start point, current position, last delta and an optional
 * object. Two-finger measures use the first two occupied slots, and update and remove re-run
 * checkType to classify the gesture as zoom or swipe.
 */
using UnityEngine;
using System.Collections;

public class Touches {

	/// <summary>
	/// With two or more fingers down, checkType classifies once per this many calls.
	/// </summary>
	private static int DELAY = 10;

	public class Touch{
		public int id;
		public Vector2 start;
		public Vector2 position;
		public Vector2 delta;
		public GameObject gameObject;
		
		public Touch(int id, Vector2 position, Vector2 delta, GameObject obj){
			this.id = id;
			// start is fixed here, and update changes only position and delta.
			this.start = this.position = position;
			this.delta = delta;
			this.gameObject = obj;
		}
		
		public Touch(int id, Vector2 position, Vector2 delta) : this(id, position, delta, null){}
	}
	
	public enum Type {NONE, ZOOM, SWIPE}
	
	private Touch[] array;
	private int touchesCount;
	private Type touchesType;
		
	private int tick;
	
	public Touches(){
		array = new Touch[GUIEventParser.FINGERS];
		touchesCount = 0;
	}
	
	public Type type{
		get{
			return touchesType;
		}
	}
	
	/// <summary>
	/// Returns a new list, so the array can change while a caller iterates the result.
	/// </summary>
	public ArrayList list {
		get {
			ArrayList result = new ArrayList();
			for(int i = 0; i < GUIEventParser.FINGERS; i++)
				if(array[i] != null)
					result.Add(array[i]);
			
			return result;
		}
	}
		
	public int count{
		get {
			return touchesCount;
		}
	}
	
	/// <summary>
	/// Spacing change since the previous event, taking position - delta as each previous point.
	/// Fingers going from 100 to 120 pixels apart give 20, so spreading apart is positive.
	/// </summary>
	public float delta {
		get {
			Touch t0, t1;
			if(getTwoTouch(out t0, out t1))
			{			
				Vector2 prev0 = t0.position - t0.delta;
				Vector2 prev1 = t1.position - t1.delta;

				return (t0.position - t1.position).magnitude - (prev0 - prev1).magnitude;
			}
			return 0;		
		}
	}
	
	public Vector2 center{
		get{
			Touch t0, t1;
			if(getTwoTouch(out t0, out t1)){			
				return new Vector2((t0.position.x + t1.position.x) / 2, (t0.position.y + t1.position.y) / 2);
			}
			return new Vector2();
		}
	}
	
	public Vector2 startCenter{
		get{
			Touch t0, t1;
			if(getTwoTouch(out t0, out t1)){			
				return new Vector2((t0.start.x + t1.start.x) / 2, (t0.start.y + t1.start.y) / 2);
			}
			return new Vector2();
		}
	}
	
	public float distance {
		get {
			Touch t0, t1;
			if(getTwoTouch(out t0, out t1)){				
				return (t0.position - t1.position).magnitude;
			}
			return 0;			
		}
	}
	
	public float startDistance {
		get {
			Touch t0, t1;
			if(getTwoTouch(out t0, out t1)){				
				return (t0.start - t1.start).magnitude;
			}
			return 0;			
		}
	}
	
	public Touch touch {
		get {
			for(int i = 0; i < GUIEventParser.FINGERS; i++){
				if(array[i] != null){
					return array[i];
				}
			}
			return null;	
		}
	}
		
	/// <summary>
	/// Overwrites the slot for id and increments the count, so id must be below FINGERS.
	/// </summary>
	public void add(int id, Vector2 position, Vector2 delta, GameObject obj){
		array[id] = new Touch(id, position, delta, obj);
		touchesCount++;
	}
	
	/// <summary>
	/// Removing an empty slot leaves the count unchanged.
	/// </summary>
	public void remove(int id) {
		if(array[id] != null){
			array[id] = null;
			touchesCount--;
			checkType();
		}
	}
	
	public Touch get(int id) {
		return array[id];
	}
	
	public bool update(int id, Vector2 position, Vector2 delta){
		if(array[id] != null){
			array[id].position = position;
			array[id].delta = delta;
			checkType();
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Once classified, the type holds until fewer than two fingers remain. The test compares how
	/// far the midpoint moved with how much the spacing changed: a midpoint shift of 30 against a
	/// spacing change of 10 gives SWIPE.
	/// </summary>
	private void checkType() {
		if(count > 1){
			if(touchesType == Type.NONE){
				if(++tick % DELAY == 0){
					touchesType = (Mathf.Abs((startCenter - center).magnitude) > Mathf.Abs(startDistance - distance)) ? Type.SWIPE : Type.ZOOM;
				}
			}
		}
		else if(touchesType != Type.NONE){
			touchesType = Type.NONE;
		}
	}
	
	/// <summary>
	/// Picks the two lowest-index occupied slots, returning false when fewer than two fingers are
	/// tracked.
	/// </summary>
	private bool getTwoTouch(out Touch touch0, out Touch touch1){
		touch0 = null;
		touch1 = null;
		
		for(int i = 0; i < GUIEventParser.FINGERS; i++)
		{
			if(array[i] != null)
			{
				if(touch0 == null)
					touch0 = array[i];
				else{
					touch1 = array[i];
					return true;
				}
			}
		}
		return false;
	}
}
