/*
 * Static hub for the world. Awake records the instance, the play-area centre, its squared radius
 * and the water level taken from the sky box. init builds a PathFinder, fills the prey and
 * predator pools through the Spawner and sets the scene view for the player's depth. When a fish
 * dies it is removed and replaced by one of the same type, so pool sizes stay constant. Static
 * helpers clamp positions to the map and water bands, and pick paths, escape points and roaming
 * targets through the PathFinder.
 */
using System;
using System.Collections;
using UnityEngine;

public class Map : MonoBehaviour, Storage
{
	public enum PlayerPosition
	{
		UnderWater,
		AboveWater
	}
	
	public delegate void PlayerPositionChange(PlayerPosition arg);
	public static event PlayerPositionChange onPlayerPositionChange;
	
	/// <summary>
	/// Fixed pool sizes: respawnFish spawns exactly these, and optimalPointOnMap starts its minimum
	/// at their sum.
	/// </summary>
	private static int preysCount = 15,
		predatorsCount = 2;
		
	public static Prey[] preys {
		get {
			return preysPool;
		}
	}
	
	public static Predator[] predators {
		get {
			return predatorsPool;
		}
	}
	
	/// <summary>
	/// Builds a fresh combined array on each call, preys first; it needs respawnFish to have filled
	/// the pools, since they start null.
	/// </summary>
	public static Fish[] fish {
		get
		{
			ArrayList list = new ArrayList(preysPool);
			foreach (Predator fish in predatorsPool)
			{
				list.Add(fish);
			}
			return (Fish[])list.ToArray(typeof(Fish));
		}
	}
	
	/// <summary>
	/// Unlike fish, this returns an empty array while either pool is still null, and it lists
	/// predators first.
	/// </summary>
	public static Fish[] visibleFish {
		get {
			ArrayList list = new ArrayList();
			if (preysPool != null && predatorsPool != null) {
				foreach (Predator fish in predatorsPool)
				{
					if (fish.isVisible)
						list.Add(fish);
				}
				foreach (Prey fish in preysPool)
				{
					if (fish.isVisible)
						list.Add(fish);
				}
			}
			return (Fish[])list.ToArray(typeof(Fish));
		}
	}
	
	public static bool renderFish {
		set {
			if (predatorsPool != null) {
				foreach (Predator predator in predatorsPool) {
					predator.render = value;
				}
			}
			if (preysPool != null) {
				foreach (Prey prey in preysPool) {
					prey.render = value;
				}
			}
		}
	}
	
	public static float water {
		get {
			return waterLevel;
		}
	}
	
	public float radius;
	public Spawner spawner;
	public SkyBox skyBox;
	public Terrain terrain;
	public MKSpawner medKitSpawner;
	
	private static PathFinder pathFinder;
	private static Prey[] preysPool;
	private static Predator[] predatorsPool;
	
	private static float area;
	private static Vector3 center;
	private static float waterLevel;
	
	private static Map map;

	
	void Awake() {
		map = this;
		// Pools are reset to null, so the static accessors treat fish as absent until init runs.
		predatorsPool = null;
		preysPool = null;
		waterLevel = skyBox.waterLevel;
		center = gameObject.transform.position;
		// Squared radius, compared with squared distances in checkPosition.
		area = radius * radius;
	}
	
	public static Vector3 checkPosition(Vector3 point)
	{
		if (map == null) {
			return point;
		}
		
		float dist = (center - point).sqrMagnitude;
		if (dist > area) {
			// Moves the point toward the centre by the excess distance, onto the sphere of the
			// given radius; e.g. with radius 100, a point 120 away moves 20 units inward.
			point += ((center - point).normalized) * (Mathf.Sqrt(dist) - Mathf.Sqrt(area));
		}
		
		// With waterLevel 0, a point at y = -10 lies within 15 below the surface, so it jumps to y
		// = 10, the above-water event fires and the view switches; a point at y = -20 is left
		// alone.
		if (point.y < waterLevel) {
			if (point.y > waterLevel - 15) {
				if (onPlayerPositionChange != null) {
					onPlayerPositionChange(PlayerPosition.AboveWater);
			   	}
				
				point.y = waterLevel + 10;
				map.setUnderWater(false);
			}
		}
		else {
			// Above water the height is held between waterLevel + 5 and + 15: y = 20 becomes 15,
			// while y = 3 drops to -20 and the view switches underwater.
			if (point.y > waterLevel + 15) {
				point.y = waterLevel + 15;
			}
			
			if (point.y < waterLevel + 5) {
				if (onPlayerPositionChange != null) {
					onPlayerPositionChange(PlayerPosition.UnderWater);
			   	}
				
				point.y = waterLevel - 20;
				map.setUnderWater(true);
			}
		}
		
		return point;
	}
	
	/// <summary>
	/// Pure classification; unlike checkPosition it raises no event and changes nothing.
	/// </summary>
	public static PlayerPosition updatePlayerPosition(Vector3 point) {
		return (point.y < waterLevel) 
			? PlayerPosition.UnderWater : PlayerPosition.AboveWater;
	}
	
	public static Vector3[] getPath(Vector3 from, Vector3 to) {
		return (pathFinder != null) 
			? pathFinder.getPath(from, to) 
			: null;
	}
	
	/// <summary>
	/// Among the gates of the zone that contains from, or is nearest to it, picks the gate with the
	/// lowest score. The score is the distance from us minus the distance from danger. A gate 10
	/// from us and 30 from danger scores -20, so it beats one that is 5 and 8 away and scores -3.
	/// Returns from unchanged when there is no path data, zone or gate.
	/// </summary>
	public static Vector3 getSafePlace(Vector3 from, Vector3 danger)
	{
		if (pathFinder != null)
		{
			Zone zone = pathFinder.getZone(from);
			if (zone != null)
			{
				Gate result = null;
				float min = float.PositiveInfinity;
				foreach(Gate gate in zone.gates)
				{
					float dist = Vector3.Distance(from, gate.position) - Vector3.Distance(danger, gate.position);
					if (dist < min)
					{
						result = gate;
						min = dist;
					}
				}
				
				if (result != null)
				{	
					return zone.findThroughGate(result, 2).point;
				}
			}
		}
			
		return from;
	}
	
	/// <summary>
	/// Picks uniformly among zones, whatever their size.
	/// </summary>
	public static Vector3 randomPointOnMap(Vector3 from) {
		if (pathFinder != null) {
			Zone[] array = pathFinder.mapZones;
			int index = UnityEngine.Random.Range(0, array.Length);
			return array[index].point;
		}
		return from;
	}
	
	/// <summary>
	/// Counts the fish inside each zone, so a fish in overlapping zones counts in each, and returns
	/// a point of the least populated zone. Because min starts at the total pool size, a zone wins
	/// only with strictly fewer fish than that; otherwise zone 0 is used, and ties keep the earlier
	/// zone.
	/// </summary>
	public static Vector3 optimalPointOnMap(Vector3 from) {
		if (pathFinder != null) {
			Zone[] array = pathFinder.mapZones;
			ArrayList list = new ArrayList(Map.fish);
			int[] counters = new int[array.Length];
			for (int i = 0; i < array.Length; i++) {
				Zone z = array[i];
				foreach (Fish fish in list) {
					if (z.isContain(fish.position)) {
						counters[i]++;
					}
				}
			}
			
			int min = preysCount + predatorsCount;
			int index = 0;
			for (int i = 0; i < counters.Length; i++) {
				if (counters[i] < min) {
					min = counters[i];
					index = i;
				}
			}
			return array[index].point;
		}
		return from;
	}
	
	/// <summary>
	/// Does nothing before Awake has run; it reads Player.current, so the player must exist first.
	/// </summary>
	public static void init() {
		if (map != null) {
			map.respawnFish();
			map.setUnderWater(Player.current.position.y < waterLevel);
		}
	}
	
	/// <summary>
	/// Underwater shows the terrain, med kits and fish and hides the sky box; above water the
	/// reverse.
	/// </summary>
	public void setUnderWater(bool arg) {
		skyBox.show = !arg;
		medKitSpawner.show = arg;
		terrain.show = arg;
		Map.renderFish = arg;
	}
	
	/// <summary>
	/// Each call builds a new PathFinder, which re-indexes the gates. Types are cycled: with 15
	/// preys and, say, 4 prey types, each type appears 3 or 4 times.
	/// </summary>
	public void respawnFish() {
		pathFinder = new PathFinder();
		preysPool = new Prey[0];
		predatorsPool = new Predator[0];
		Fish.Type[] preys = Fish.preys;
		for (int i = 0; i < preysCount; i++) {
			spawnPrey(preys[i % preys.Length]);
		}
		Fish.Type[] predators = Fish.predators;
		for (int i = 0; i < predatorsCount; i++) {
			spawnPredator(predators[i % predators.Length]);
		}
	}
	
	public static MedKit getNearestMedKit(Vector3 point) {
		return (map != null) ? map.medKitSpawner.getNearest(point) : null;
	}
	
	/// <summary>
	/// A spawned fish heads for a point in the zone whose centre is nearest its spawn, is
	/// registered for death and is then added to the pool.
	/// </summary>
	private void spawnPrey(Fish.Type type) {
		Prey prey = (Prey)spawner.spawnFish(type);
		prey.moveTo(nearestPointInZone(prey.position));
		registerFishEvents(prey);
		addFish(prey);
	}
	
	private void spawnPredator(Fish.Type type) {
		Predator predator = (Predator)spawner.spawnFish(type);
		predator.moveTo(nearestPointInZone(predator.position));
		registerFishEvents(predator);
		addFish(predator);
	}
	
	/// <summary>
	/// Compares against zone centres rather than edges; returns Vector3.zero when there are no
	/// zones.
	/// </summary>
	private Vector3 nearestPointInZone(Vector3 position) {
		Vector3 result = Vector3.zero;
		float min = float.PositiveInfinity;
		foreach (Zone z in pathFinder.mapZones) {
			float dist = (position - z.position).sqrMagnitude;
			if (dist < min) {
				min = dist;
				result = z.point;
			}
		}
		return result;
	}
	
	/// <summary>
	/// The pool array is replaced rather than modified, so arrays handed out earlier by preys or
	/// predators stay unchanged; a fish that is neither type is ignored.
	/// </summary>
	private void addFish(Fish fish) {
		Prey prey = fish as Prey;
		if (prey != null) { //add prey
			ArrayList list = new ArrayList(preysPool);
			list.Add(prey);
			preysPool = (Prey[])list.ToArray(typeof(Prey));
		}
		else { //add predator
			Predator predator = fish as Predator;
			if (predator != null) {
				ArrayList list = new ArrayList(predatorsPool);
				list.Add(predator);
				predatorsPool = (Predator[])list.ToArray(typeof(Predator));
			}
		}
	}
	
	private void removeFish(Fish fish) {
		Prey prey = fish as Prey;
		if (prey != null) { //remove prey
			ArrayList list = new ArrayList(preysPool);
			list.Remove(prey);
			preysPool = (Prey[])list.ToArray(typeof(Prey));
		}
		else { //remove predator
			Predator predator = fish as Predator;
			if (predator != null) {
				ArrayList list = new ArrayList(predatorsPool);
				list.Remove(predator);
				predatorsPool = (Predator[])list.ToArray(typeof(Predator));
			}
		}
	}
	
	private void unregisterFishEvents(Fish fish) {
		fish.onDied -= onFishDied;
	}
	
	private void registerFishEvents(Fish fish) {
		fish.onDied += onFishDied;
	}
	
	/// <summary>
	/// Unsubscribes first, then spawns a replacement of the same type so the pool size stays fixed.
	/// </summary>
	private void onFishDied(Fish fish) {
		unregisterFishEvents(fish);
		removeFish(fish);
		
		Prey prey = fish as Prey;
		if (prey != null) {
			spawnPrey(prey.type);
			return;
		}
		Predator predator
			= fish as Predator;
		if (predator != null) {
			spawnPredator(predator.type);
			return;
		}
	}
	
	public void save() {
	}
	
	/// <summary>
	/// Loading rebuilds the pools and the scene view through init.
	/// </summary>
	public void load() {
		init();
	}
}
