/*
 * Caches the GameObject's Transform in Awake and exposes position, rotation, parent and forward
 * through it, then calls the overridable onAwake hook so subclasses can set up after the cache
 * exists. show toggles the whole hierarchy; bound defaults to zero.
 */
using UnityEngine;

public class AObject : MonoBehaviour {
	
	protected Transform goTransform;
	
	public Vector3 position {
		set {
			goTransform.position = value;
		}
		get {
			return goTransform.position;
		}
	}
	
	public Quaternion rotation {
		set {
			goTransform.rotation = value;
		}
		get {
			return goTransform.rotation;
		}
	}
	
	public Transform parent {
		set {
			goTransform.parent = value;
		}
		get {
			return goTransform.parent;
		}
	}
	
	public Vector3 forward {
		get {
			return goTransform.forward;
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
	
	public virtual float bound {
		get {
			return 0;
		}
	}
	
	void Awake () {
		goTransform = gameObject.transform;
		
		onAwake();
	}
	
	virtual protected void onAwake(){}
	
	/// <summary>
	/// Each coordinate is offset independently within [-radius, radius], so radius 2 yields a point
	/// inside a 4-unit cube centred on position.
	/// </summary>
	protected Vector3 randomPoint(float radius){
		return position + new Vector3(Random.Range(-radius, radius), Random.Range(-radius, radius), Random.Range(-radius, radius));
	}
}
