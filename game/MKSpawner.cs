/*
 * Keeps a fixed number of med kits alive at random points inside the SpawnRect areas. Awake
 * instantiates count kits. When a kit raises onUsed, the handler unsubscribes, drops it from the
 * array and spawns a replacement in a new random area, so the total stays at count. The show
 * setter passes visibility to every current kit.
 */
using UnityEngine;
using System.Collections;

public class MKSpawner : MonoBehaviour {
	public SpawnRect[] areas;
	public int count;
	public GameObject goMedKid;
	
	private int randomArea {
		get {
			return Random.Range(0, areas.Length);
		}
	}
	
	public bool show {
		set {
			if (medKits != null) {
				foreach (MedKit medKit in medKits) {
					medKit.show = value;
				}
			}
		}
	}
	
	private MedKit[] medKits = null;
	
	void Awake () {
		for (int i = 0; i < count; i++) {
			spawnMedKit();
		}
	}
	
	/// <summary>
	/// Linear scan over all kits; on equal distances the earlier kit in the array wins.
	/// </summary>
	public MedKit getNearest(Vector3 point) {
		float min = float.PositiveInfinity;
		MedKit nearest = null;
		foreach (MedKit medKit in medKits) {
			float dist = Vector3.Distance(medKit.position, point);
			if (dist < min) {
				nearest = medKit;
				min = dist;
			}
		}
		return nearest;
	}
	
	private void spawnMedKit() {
		GameObject obj = (GameObject)Instantiate(goMedKid);
		MedKit medKit = (MedKit)obj.GetComponent(typeof(MedKit));
		addMedKit(medKit);
		
		medKit.position = areas[randomArea].point;
		medKit.onUsed += onMedKitUsed;
	}

	/// <summary>
	/// The array is rebuilt on each change, so any array obtained earlier stays a snapshot.
	/// </summary>
	private void addMedKit(MedKit arg) {
		System.Collections.ArrayList array = (medKits != null) ? 
			new System.Collections.ArrayList(medKits) : new System.Collections.ArrayList();
		array.Add(arg);
		medKits = (MedKit[]) array.ToArray(typeof(MedKit));
	}
	
	private void removeMedKit(MedKit arg) {
		System.Collections.ArrayList array = (medKits != null) ? 
			new System.Collections.ArrayList(medKits) : new System.Collections.ArrayList();
		array.Remove(arg);
		medKits = (MedKit[]) array.ToArray(typeof(MedKit));
	}
	
	private void onMedKitUsed(MedKit arg) {
		arg.onUsed -= onMedKitUsed;
		removeMedKit(arg);
		spawnMedKit();
	}
}
