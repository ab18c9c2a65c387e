// Stand-in for the engine: Camera. Nothing is rendered; the camera answers the view questions the game asks.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float aspectRatio = -1;
		bool customProjection;
		Matrix4x4 projection;

		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;

		// The enabled camera on an active scene object tagged MainCamera.
		public static Camera main
		{
			get
			{
				Camera cam = Engine.mainCamera;
				if (cam == null || cam.dying || !cam.enabled || !cam.gameObject.active || cam.gameObject.tag != "MainCamera")
				{
					cam = null;
					foreach (GameObject go in Engine.scene)
					{
						Camera c = go.camera;
						if (go.active && !go.dying && go.tag == "MainCamera" && c != null && c.enabled)
						{
							cam = c;
							break;
						}
					}
					Engine.mainCamera = cam;
				}
				return cam;
			}
		}

		public float aspect
		{
			get { return aspectRatio > 0 ? aspectRatio : (float)Screen.width / Screen.height; }
		}

		public Matrix4x4 projectionMatrix
		{
			get { return customProjection ? projection : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
			set
			{
				projection = value;
				customProjection = true;
			}
		}

		// Back to the projection from the field of view and clip planes.
		public void ResetProjectionMatrix()
		{
			customProjection = false;
		}

		// The camera looks down +z of its transform; the view matrix flips z, as the engine's does.
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		float tanHalfFov { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// Screen point bottom-left based, in pixels; the ray starts on the near plane.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = tanHalfFov;
			var local = new Vector3((position.x / Screen.width * 2 - 1) * t * aspect, (position.y / Screen.height * 2 - 1) * t, 1);
			Quaternion rot = transform.rotation;
			return new Ray(transform.position + rot * (local * nearClipPlane), (rot * local).normalized);
		}

		// x, y in pixels from the bottom-left corner; z the depth along the camera's forward.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float t = tanHalfFov, z = p.z == 0 ? 1e-6f : p.z;
			return new Vector3((p.x / (z * t * aspect) + 1) * 0.5f * Screen.width, (p.y / (z * t) + 1) * 0.5f * Screen.height, p.z);
		}

		// Whether a sphere lies at least partly inside the view frustum (from the transform and field of view).
		internal bool sees(Vector3 center, float radius)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (center - transform.position);
			if (p.z + radius < nearClipPlane || p.z - radius > farClipPlane)
			{
				return false;
			}
			float ty = tanHalfFov, tx = ty * aspect;
			return (Mathf.Abs(p.x) - p.z * tx) / Mathf.Sqrt(1 + tx * tx) <= radius
				&& (Mathf.Abs(p.y) - p.z * ty) / Mathf.Sqrt(1 + ty * ty) <= radius;
		}
	}
}
