/*
 * Spherical region with a radius that holds the gates joining it to other zones. It can test
 * whether a point lies inside and walk through gates from zone to zone. The gizmo draws the sphere
 * in the editor.
 */
using UnityEngine;

public class Zone : AObject
{
	public Color
		color;
	public float
		radius = 0;
	private float
		zoneRadius;
	
	private Gate[]
		zoneGates = new Gate[]{};
	
	public Gate[] gates
	{
		get
		{ 
			return zoneGates;
		}
	}
	
	public Vector3 point
	{
		get
		{
			return randomPoint(radius);
		}
	}
	
	private Gate randomGate
	{
		get
		{
			return zoneGates[Random.Range(0, zoneGates.Length)];
		}
	}
	
	protected override void onAwake()
	{
		// Radius is squared once so isContain can compare squared distances without a square root;
		// radius changes after Awake are not picked up.
		zoneRadius = radius * radius;
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = color;
		Gizmos.DrawWireSphere(transform.position, radius);
	}
	
	public void addGate(Gate gate)
	{
		var list = new System.Collections.ArrayList(zoneGates);
		
		list.Add(gate);
		
		// Rebuilds the array with the new gate at the end; gates are not checked for duplicates.
		zoneGates = (Gate[])list.ToArray(typeof(Gate));
	}
	
	public bool isContain(Vector3 point)
	{
		// Strictly inside: with radius 5, a point 4 away gives 16 < 25, and one exactly 5 away is
		// outside.
		return (position - point).sqrMagnitude < zoneRadius;
	}
	
	public Gate getAnotherGate(Gate arg)
	{
		foreach(Gate gate in zoneGates)
		{
			// Returns the first gate that is not arg, or null when the zone has no other gate.
			if(gate != arg)
			{
				return gate;
			}
		}
		
		return null;
	}
	
	public Zone findThroughGate(Gate gate, int depth)
	{
		if(gate != null && depth > 0)
		{
			Zone zone = gate.getAnotherZone(this);
			
			if(zone != null)
			{
				// Each step crosses the gate and then leaves the next zone by another of its
				// gates. It stops at the current zone when the depth runs out, there is no gate,
				// or nothing lies across the gate. With depth 1 it returns the zone just beyond
				// the given gate.
				return zone.findThroughGate(zone.getAnotherGate(gate), depth - 1);
			}
		}
		
		return this;
	}
}
