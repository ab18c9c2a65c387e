/*
 * Toggles the above-water sky objects, keeps the water plane in the opposite state, and reports
 * the plane's height as the water level.
 */
using UnityEngine;

public class SkyBox : MonoBehaviour
{
	public SeaSurface seaSurface;
	public GameObject plane;
	
	public bool show {
		set {
			gameObject.SetActiveRecursively(value);
			plane.gameObject.active = !value;
		}
	}
	
	public float waterLevel {
		get {
			return plane.transform.position.y;
		}
	}
}
