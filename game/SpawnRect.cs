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
			Vector3 half = this.size * 0.5f;
			return position + new Vector3(UnityEngine.Random.Range(-half.x, half.x), UnityEngine.Random.Range(-half.y, half.y), UnityEngine.Random.Range(-half.z, half.z));
		}
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = this.color;
		Gizmos.DrawWireCube(base.transform.position, this.size);
	}
}
