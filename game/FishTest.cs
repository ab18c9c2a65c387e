/*
 * Steers a fish object toward a target point on each physics step and reports when it starts and
 * stops moving. Awake creates a separate rally-point object that marks the target. moveTo places
 * that point, switches to Move and raises onMoved. FixedUpdate then turns the fish toward the
 * point and pushes it forward until it is close enough, and stop switches back to Stay and raises
 * onStoped. While the renderer is off-screen, the fish updates only on every DELAY-th step, with
 * DELAY-times larger steps, so its average speed stays about the same with fewer updates.
 */
using UnityEngine;

public class FishTest : MonoBehaviour {

	private static int DELAY = 4;

	public SkinnedMeshRenderer fishRenderer;

	State state;
	Transform goTransform;
	Transform rallyPoint;

	/// <summary>
	/// Compared with a squared distance, so the stop radius is about sqrt(90), roughly 9.5 units.
	/// </summary>
	float stayDistance = 90;
	float speed = 50;
	float angle = 2;
	int tick;

	public event Moved onMoved;
	public event Stoped onStoped;

	public Vector3 position {
		get { return goTransform.position; }
		set { goTransform.position = value; }
	}
	public Quaternion rotation {
		get { return goTransform.rotation; }
		set { goTransform.rotation = value; }
	}
	bool isVisible {
		get { return fishRenderer.isVisible; }
	}

	public enum State {
		Move, Stay
	}

	public delegate void Moved( FishTest fish, Vector3 point );
	public delegate void Stoped( FishTest fish, Vector3 point );

	void Awake () {
		goTransform = gameObject.transform;
		state = State.Stay;
		// The rally point is its own scene object named after the fish, not a child of it, so
		// moving the fish does not carry the target along.
		GameObject go = new GameObject( gameObject.name + " : RallyPoint" );
		rallyPoint = go.transform;
	}

	void FixedUpdate () {
		switch ( state ){
			case State.Move:
				if ( isDistanceLow( position, rallyPoint.position, stayDistance ) ){
					stop();
				} else if ( isVisible ) {
					// Aiming the rally point at the fish and then turning it 180 degrees gives a
					// rotation that faces from the fish toward the target, which the fish blends
					// toward.
					rallyPoint.LookAt( position );
					rallyPoint.Rotate( 0, 180, 0 );
					rotation = Quaternion.Lerp( rotation, rallyPoint.rotation, angle * Time.deltaTime );
					position += goTransform.TransformDirection( Vector3.forward ) * speed * Time.deltaTime;
				} else if ( tick++ % DELAY == 0 ){
					rallyPoint.LookAt( position );
					rallyPoint.Rotate( 0, 180, 0 );
					rotation = Quaternion.Lerp( rotation, rallyPoint.rotation, DELAY * angle * Time.deltaTime );
					position += goTransform.TransformDirection( Vector3.forward ) * DELAY * speed * Time.deltaTime;
				}
				break;
			default: break;
		}
	}

	public void moveTo ( Vector3 point ) {
		rallyPoint.position = point;
		state = State.Move;
		if ( onMoved != null ){
			onMoved( this, position );
		}
	}

	public void stop () {
		state = State.Stay;
		if ( onStoped != null ){
			onStoped( this, position );
		}
	}

	bool isDistanceLow ( Vector3 point0, Vector3 point1, float distance ) {
		return ( point1 - point0 ).sqrMagnitude < distance;
	}
	
	/// <summary>
	/// Same aim-and-advance steps as in FixedUpdate, but with per-step amounts given by the caller
	/// instead of values scaled by deltaTime.
	/// </summary>
	void moveAndRotate ( float moveSpeed, float rotateAngle ) {
		rallyPoint.LookAt( position );
		rallyPoint.Rotate( 0, 180, 0 );
		rotation = Quaternion.Lerp( rotation, rallyPoint.rotation, rotateAngle );
		position += goTransform.TransformDirection( Vector3.forward ) * moveSpeed;
	}

}
