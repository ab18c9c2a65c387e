/*
 * A separate steering target that a fish creates for itself. The fish turns toward it and treats
 * it as reached when the squared distance to its owner drops below minDistance.
 */
using UnityEngine;

public class RallyPoint : AObject
{
	public static RallyPoint create(Transform arg)
	{
		GameObject go = new GameObject("RallyPoint("+arg.gameObject.name+")");
		RallyPoint rallyPoint = go.AddComponent(typeof(RallyPoint)) as RallyPoint;
		rallyPoint.init(arg);
		return rallyPoint;
	}
	
	private Transform owner;
	/// <summary>
	/// Squared: 250 is a radius of about 15.8 units, which the gizmo draws using Mathf.Sqrt.
	/// </summary>
	private float minDistance = 250.0f;
	
	public bool isNear
	{
		get { return (goTransform.position-owner.position).sqrMagnitude < minDistance; }
	}
	
	public float distance
	{
		set { minDistance = value; }
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, Mathf.Sqrt(minDistance));
	}
	
	public void init(Transform arg)
	{
		owner = arg;
		position = arg.position;
	}
	
	public void lookAt(Vector3 point)
	{
		goTransform.LookAt(point);
	}
	
	public void rotate(Vector3 angle)
	{
		goTransform.Rotate(angle);
	}
	
	public void inverse()
	{
		rotate(Vector3.up*180);
	}
	
	public void destroy()
	{
		Destroy(gameObject);
	}
}
