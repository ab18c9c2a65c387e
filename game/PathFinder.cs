/*
 * Routes between zones through gates. The constructor gathers the tagged gates and gives each its
 * index, which also registers the gate with its zones. It then precomputes the shortest
 * gate-to-gate Path for every ordered pair into a matrix and collects the tagged zones. A query
 * maps both ends to zones; if they differ, it tries every pair of gates from the two zones and
 * adds the straight legs from the start and to the target to the stored route length. It returns
 * the gate points of the best route, followed by the target.
 */
using System;
using System.Collections;
using UnityEngine;

public class PathFinder
{
	private Gate[] gates;
	private Zone[] zones;
	private Matrix matrix;
	
	/// <summary>
	/// Gate sequence from start to goal, with its length summed between consecutive gate centres.
	/// </summary>
	private class Path
	{
		public float distance;
		public Gate[] gates;
		
		public Path(ArrayList array) 
		{
			int length = array.Count;
			this.gates = new Gate[length];
			for (int i = 0; i < length; i++) {
				// The list arrives goal-first from the predecessor walk, so it is reversed: [C, B,
				// A] becomes A, B, C.
				this.gates[i] = (Gate)array[length - 1 - i];
			}
			
			distance = 0f;
			for (int i = 0; i < gates.Length - 1; i++)
			{
				distance += Vector3.Distance(gates[i].position, gates[i + 1].position);
			}
		}
		
		public Vector3[] getPoints(Vector3 to)
		{
			Vector3[] result = new Vector3[gates.Length + 1];
			
			for (int i = 0; i < gates.Length; i++)
			{
				result[i] = gates[i].point;
			}
			result[result.Length - 1] = to;
			
			return result;
		}
	}
	
	/// <summary>
	/// Flat store indexed y * height + x; PathFinder always builds it square, gates by gates, with
	/// x the source gate and y the goal gate.
	/// </summary>
	private class Matrix
	{
		private int height;
		private Path[] array;
		
		public Matrix(int width, int height)
		{
			this.height = height;
			this.array = new Path[width * height];
		}
		
		public void put(int x, int y, Path path)
		{
			this.array[y * height + x] = path; 
		}
		
		public Path get(int x, int y)
		{
			return this.array[y * height + x];
		}
	}
	
	public PathFinder()
	{
		GameObject[] gateObjects = GameObject.FindGameObjectsWithTag(Tags.Gate);
		this.gates = new Gate[gateObjects.Length];
		for (int i = 0; i < gateObjects.Length; i++)
		{
			this.gates[i] = (Gate)gateObjects[i].GetComponent(typeof(Gate));
			gates[i].init(i);
		}
		
		// Gates must be initialised first, because findPath reads each gate's index and the zones'
		// gate lists that init fills.
		matrix = new Matrix(gates.Length, gates.Length);
		for (int cx = 0; cx < gates.Length; cx++)
		{
			for (int cy = 0; cy < gates.Length; cy++)
			{
				matrix.put(cx, cy, findPath(gates[cx], gates[cy]));
			}
		}
		
		GameObject[] zoneObjects = GameObject.FindGameObjectsWithTag(Tags.Zone);
		zones = new Zone[zoneObjects.Length];
		for (int i = 0; i < zoneObjects.Length; i++)
		{
			this.zones[i] = (Zone)zoneObjects[i].GetComponent(typeof(Zone));
		}
	}
	
	public Zone[] mapZones {
		get {
			return zones;
		}
	}
	
	/// <summary>
	/// Returns the first zone that contains the point, or else the zone whose edge is nearest,
	/// measured as centre distance minus radius; null only when there are no zones.
	/// </summary>
	public Zone getZone(Vector3 point)
	{
		foreach (Zone zone in zones)
		{
			if (zone.isContain(point))
			{
				return zone;
			}
		}
		
		float min = float.PositiveInfinity;
		Zone nearestZone = null;
		foreach (Zone zone in zones)
		{
			float dist = Vector3.Distance(zone.position, point) - zone.radius;
			if (dist < min)
			{
				min = dist;
				nearestZone = zone;
			}
		}
		return nearestZone;
	}
	
	public Vector3[] getPath(Vector3 from, Vector3 to)
	{
		Zone zoneFrom = getZone(from), zoneTo = getZone(to);
		
		if (zoneFrom != null && zoneTo != null)
		{
			if (zoneFrom == zoneTo)
			{
				return new Vector3[] { to };
			}
			return getPath(new WorldPoint(zoneFrom, from), new WorldPoint(zoneTo, to));
		}
		return null;
	}
	
	public Vector3[] getPath(WorldPoint from, WorldPoint to)
	{
		Path nearestPath = null;
		Path path = null;
		float nearestPathLength = float.PositiveInfinity;
		float pathLength;
		
		foreach (Gate g1 in to.zone.gates)
		{
			float len1 = Vector3.Distance(g1.position, to.position);
			
			foreach (Gate g2 in from.zone.gates)
			{
				// Row is a gate of the start zone and column a gate of the target zone; a null
				// entry means the goal gate was not reached from that gate.
				path = matrix.get(g2.index, g1.index);
				if (path != null)
				{
					// Total estimate is start to first gate, plus the stored route, plus last gate
					// to target; e.g. legs of 5 and 8 around a route of 30 give 43.
					pathLength = path.distance + len1 + Vector3.Distance(g2.position, from.position);
					
					if (pathLength < nearestPathLength)
					{
						nearestPath = path;
						nearestPathLength = pathLength;
					}
				}
			}
		}
		
		if (nearestPath != null)
		{	
			return nearestPath.getPoints(to.position);
		}
		
		return null;
	}
	
	/// <summary>
	/// Depth-first walk over gates, where two gates are adjacent when they share a zone. The top of
	/// the stack is examined. Visited gates are popped. Reaching the goal records a path by
	/// following the previous gates back to the start. Any other gate pushes its neighbours not
	/// already on the stack, overwriting their predecessor. The shortest recorded path by summed
	/// gate distance wins; the result is null when the goal is never reached.
	/// </summary>
	private Path findPath(Gate from, Gate to)
	{
		ArrayList allPaths = new ArrayList();
		ArrayList stack = new ArrayList();
		ArrayList visitedGates = new ArrayList();
		// Predecessor of each gate by index; the start gate's entry stays null, which ends the
		// back-walk.
		Gate[] previous = new Gate[gates.Length];
		
		stack.Add(from);

		while (stack.Count != 0)
		{
			Gate current = (Gate)stack[stack.Count - 1];
			
			if (visitedGates.Contains(current))
			{
				stack.Remove(current);
				continue;
			}

			// When from equals to, the goal is hit at once, giving a one-gate path of distance
			// zero.
			if (current != to)
			{
				foreach (Zone zone in current.zones)
				{
					foreach (Gate gate in zone.gates)
					{
						if (gate != current && !stack.Contains(gate))
						{
							previous[gate.index] = current;
							stack.Add(gate);
						}
					}
				}
				// The gate is marked but stays on the stack; it is popped when it surfaces again
				// after its neighbours.
				visitedGates.Add(current);
			}
			else
			{
				ArrayList path = new ArrayList();
				Gate gate = current;
				
				do
				{
					path.Add(gate);
					gate = previous[gate.index];
				}
				while (gate != null);
				
				allPaths.Add(new Path(path));
				// The goal is never marked visited, so it can be reached again through other
				// predecessors, giving further candidate paths.
				stack.Remove(current);
			}
		}

		Path shortestPath = null;
		float shortestDistance = float.PositiveInfinity;
		foreach (Path path in allPaths)
		{
			if (path.distance < shortestDistance)
			{
				shortestPath = path;
				shortestDistance = path.distance;
			}
		}
		
		return shortestPath;
	}
}
