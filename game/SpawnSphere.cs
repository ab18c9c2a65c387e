/*
 * Supplies spawn points from randomPoint using radius, and shows that radius as a wire sphere.
 */
using UnityEngine;

public class SpawnSphere : AObject
{
	public float radius;
	public Color color;
	
	public Vector3 point {
		get {
			return randomPoint(radius);
		}
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = this.color;
		Gizmos.DrawWireSphere(base.transform.position, this.radius);
	}
}
