/*
 * An axis-aligned box of the given size, centred on the object, that yields uniform random points
 * inside it. It draws itself as a wire cube when selected.
 */
using System;
using UnityEngine;

public class SpawnRect : AObject
{
	public Vector3 size;
	public Color color;
	
	public Vector3 point {
		get {
			Vector3 t = this.size * 0.5f;
			Vector3 v = new Vector3(UnityEngine.Random.Range(-t.x, t.x), UnityEngine.Random.Range(-t.y, t.y), UnityEngine.Random.Range(-t.z, t.z));
			return position + v;
		}
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = this.color;
		Gizmos.DrawWireCube(base.transform.position, this.size);
	}
}
