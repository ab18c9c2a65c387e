/*
 * Instantiates the fish prefab for a Fish.Type at a random spawn sphere's point and rotation, then
 * gives it a random size between 0.7 and 1.4.
 */
using System;
using UnityEngine;

public class Spawner : AObject
{
	private static readonly float MIN_SIZE = 0.7f;
	private static readonly float MAX_SIZE = 1.4f;
	
	public GameObject[] fish;
	public SpawnSphere[] spawnPoints;

	private float randomSize
	{
		get
		{
			return UnityEngine.Random.Range(Spawner.MIN_SIZE, Spawner.MAX_SIZE);
		}
	}
	
	private int randomSpawn
	{
		get
		{
			return UnityEngine.Random.Range(0, spawnPoints.Length);
		}
	}
	
	public Fish spawnFish(Fish.Type type)
	{
		SpawnSphere spawn = spawnPoints[randomSpawn];
		// The enum value indexes fish, so the prefab array must follow the order of Fish.Type.
		GameObject obj = (GameObject)Instantiate(this.fish[(int)type], spawn.point, spawn.rotation);
		Fish fish = (Fish)obj.GetComponent(typeof(Fish));
		fish.size = randomSize;
		return fish;
	}
}
