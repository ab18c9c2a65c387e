/*
 * Marks a passage between zones. init stores the gate's index and registers the gate with each of
 * its zones; PathFinder relies on both for its gate matrix and graph walk. Helpers find a zone
 * shared with another gate, or one of this gate's zones other than a given one.
 */
using UnityEngine;

public class Gate : AObject
{
	public Zone[] zones;
	public float radius;
	public Color color;
	
	private int gateIndex;
	
	public int index {
		get {
			return gateIndex;
		}
	}
	
	public Vector3 point {
		get {
			return randomPoint(radius);
		}
	}
	
	private void OnDrawGizmosSelected() {
		
		Gizmos.color = color;
		Gizmos.DrawWireSphere(base.transform.position, this.radius);

		Gizmos.color = Color.yellow;
			
		foreach (Zone zone in zones) {
			if (zone != null) {
	    	    Gizmos.DrawLine(base.transform.position, zone.gameObject.transform.position);
			}
		}
	}
	
	public void init(int index) {
		gateIndex = index;
		
		foreach (Zone z in zones) {
			z.addGate(this);
		}
	}
	
	/// <summary>
	/// Returns the first shared zone in this gate's order, or null when the gates share none.
	/// </summary>
	public Zone getSharedZone(Gate gate) {
		foreach (Zone z1 in zones) {
			foreach (Zone z2 in gate.zones) {
				if(z1 == z2) {
					return z1;
				}
			}
		}
		return null;
	}
	
	public Zone getAnotherZone(Zone arg) {
		foreach(Zone z in zones) {
			if(z != arg) {
				return z;
			}
		}
		return null;
	}
}
