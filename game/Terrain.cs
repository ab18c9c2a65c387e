/*
 * show activates or deactivates the whole terrain hierarchy.
 */
using UnityEngine;

public class Terrain : MonoBehaviour
{
	public bool show {
		set {
			gameObject.SetActiveRecursively(value);
		}
	}
}
