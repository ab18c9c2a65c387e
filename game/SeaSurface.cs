/*
 * Animates a water mesh as a travelling sine wave. Awake caches the mesh and a copy of its
 * original vertices. Each FixedUpdate, only while the renderer is visible, it rebuilds the vertex
 * array from those originals with a time-based vertical offset and then recalculates normals.
 */
using UnityEngine;

public class SeaSurface : MonoBehaviour {
	private Transform goTransform;
	public Transform gTransform {
		get
		{
			return goTransform;
		}
	}
	public Vector3 position {
		get {
			return goTransform.position;
		}
	}
	public Quaternion rotation {
		get {
			return goTransform.rotation;
		}
	}
	public int layer {
		get {
			return gameObject.layer;
		}
	}
	
	public float scale = 0.05f;
	public float speed = 1.0f;
	/// <summary>
	/// Original vertex positions captured once in Awake; every step offsets from these, so
	/// displacement never accumulates from frame to frame.
	/// </summary>
	private Vector3[] baseHeight;
	private Mesh mesh;
	private Renderer goRenderer;
	public Renderer gRenderer {
		get
		{
			return goRenderer;
		}
	}
	void Awake()
	{
		goTransform = gameObject.transform;
		goRenderer = gameObject.renderer;
		MeshFilter mf = (MeshFilter)GetComponent(typeof(MeshFilter));
		mesh = mf.mesh;
		baseHeight = mesh.vertices;
	}
	void FixedUpdate ()
	{		
		if (goRenderer.isVisible)
		{
			Vector3[] vertices = new Vector3[baseHeight.Length];
		
			for (int i=0;i<vertices.Length;i++)
			{
				Vector3 vertex = baseHeight[i];
				// The phase is the sum of the vertex's own coordinates, so neighbouring vertices
				// move out of step; the offset stays within ±scale, e.g. ±0.05 with the default.
				vertex.y += Mathf.Sin(Time.time * speed+ baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * scale;
				vertices[i] = vertex;
			}
			mesh.vertices = vertices;
			mesh.RecalculateNormals();
		}		
	}
	
}
