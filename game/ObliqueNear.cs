/*
 * Makes the camera's near clip plane follow a horizontal plane through the plane object's
 * position. Before each cull, OnPreCull replaces the projection with an oblique one built from
 * that plane.
 */
using UnityEngine;
 
//
// This script packs up the oblique projection math nicely.
// Attach this script to a camera and it will have a near
// clip plane that conforms to the provided plane object.
//
 public class ObliqueNear : MonoBehaviour {
	public Transform plane;
	
	void OnPreCull() {
		if( gameObject.active )
		{
			camera.ResetProjectionMatrix();
			Matrix4x4 obliqueProjection = camera.projectionMatrix;
			
			var viewSpacePlane = camera.worldToCameraMatrix.MultiplyPoint(plane.position);
			// The normal is world down, taken into view space.
			var viewSpaceNormal = camera.worldToCameraMatrix.MultiplyVector(-Vector3.up);
			viewSpaceNormal.Normalize();
			
			Vector4 clipPlaneVector = viewSpaceNormal;
			// Setting w to minus n·p puts the point p on the plane, so n·x + w equals 0 exactly at
			// the plane's height.
			clipPlaneVector.w = -Vector3.Dot(viewSpaceNormal, viewSpacePlane);
			
			camera.projectionMatrix = CalculateObliqueMatrix(obliqueProjection, clipPlaneVector);
		}
	}
	
	Matrix4x4 CalculateObliqueMatrix (Matrix4x4 projection, Vector4 clipPlane)
	{
		Vector4 q = projection.inverse * new Vector4(
			Mathf.Sign(clipPlane.x),
			Mathf.Sign(clipPlane.y),
			1.0f,
			1.0f
		);
		// Scaling by 2 / (plane · q) places the frustum corner q on the far clip plane.
		Vector4 c = clipPlane * (2.0F / (Vector4.Dot (clipPlane, q)));
		// third row = clip plane - fourth row
		projection[2] = c.x - projection[3];
		projection[6] = c.y - projection[7];
		projection[10] = c.z - projection[11];
		projection[14] = c.w - projection[15];
		
		return projection;
	}
}
