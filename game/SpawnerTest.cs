/*
 * Spawns size copies of the fish prefab and keeps each one wandering between random points in a
 * box around the spawner. Each fish is sent to a random point, and whenever it stops, the handler
 * sends it to a new one.
 */
using UnityEngine;

public class SpawnerTest : MonoBehaviour {

	public GameObject fish;
	public int size;
	public Vector3 cubeSize;
	public Color color;

	/// <summary>
	/// Each axis ranges over plus or minus cubeSize, so the box is twice cubeSize wide, matching
	/// the gizmo drawn below.
	/// </summary>
	public Vector3 randomPoint {
		get {
			return transform.position + new Vector3(
				Random.Range( -cubeSize.x, cubeSize.x ),
				Random.Range( -cubeSize.y, cubeSize.y ),
				Random.Range( -cubeSize.z, cubeSize.z )
			);
		}
	}

	void Start() {
		for ( int i = 0; i < size; ++i ) {
			GameObject go = (GameObject)Instantiate( fish );
			// The cast relies on the prefab carrying a FishTest component.
			FishTest f = (FishTest)go.GetComponent( typeof( FishTest ) );
			f.onStoped += onFishStoped;
			f.moveTo( randomPoint );
		}
	}

	void OnDrawGizmos() {
		Gizmos.color = color;
		Gizmos.DrawWireCube( transform.position, cubeSize * 2 );
	}

	void onFishStoped ( FishTest fish, Vector3 point ) {
		fish.moveTo( randomPoint );
	}

}
