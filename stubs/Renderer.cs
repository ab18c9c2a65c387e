// Stand-in for the engine: Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, Mesh, Material and Texture.
// Nothing is drawn: a renderer has bounds and a visibility test against the main camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;

		public bool enabled { get; set; } = true;

		// The bounds in the object's own space (our own member: the host sets the size of the art it stands for).
		public Bounds localBounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);

		public Material material
		{
			get { return mat ?? (mat = new Material()); }
			set { mat = value; }
		}

		// World bounds: the local centre moved with the transform, the local size scaled by lossyScale.
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(localBounds.size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(localBounds.center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		// Enabled, on an active object, and its bounds inside the main camera's view.
		public bool isVisible
		{
			get
			{
				if (!enabled || destroyed || !gameObject.active)
				{
					return false;
				}
				Camera cam = Camera.main;
				Bounds b = bounds;
				return cam != null && cam.sees(b.center, b.extents.magnitude);
			}
		}

		internal override Component cloneState()
		{
			var r = (Renderer)base.cloneState();
			r.mat = mat == null ? null : new Material(mat);
			return r;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		Mesh meshData;

		public Mesh mesh
		{
			get { return meshData ?? (meshData = new Mesh()); }
			set { meshData = value; }
		}

		internal override Component cloneState()
		{
			var f = (MeshFilter)base.cloneState();
			f.meshData = meshData == null ? null : meshData.copy();
			return f;
		}
	}

	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		int[] tris = new int[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set { verts = (Vector3[])value.Clone(); }
		}

		public int[] triangles
		{
			get { return (int[])tris.Clone(); }
			set { tris = (int[])value.Clone(); }
		}

		// Per vertex, the normalised sum of its triangles' normals; straight up when there are no triangles.
		public void RecalculateNormals()
		{
			norms = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = verts[tris[i]], n = Vector3.Cross(verts[tris[i + 1]] - a, verts[tris[i + 2]] - a);
				for (int k = 0; k < 3; k++)
				{
					norms[tris[i + k]] += n;
				}
			}
			for (int i = 0; i < norms.Length; i++)
			{
				norms[i] = norms[i].sqrMagnitude > 0 ? norms[i].normalized : Vector3.up;
			}
		}

		internal Mesh copy()
		{
			return new Mesh { name = name, verts = verts, norms = norms, tris = tris };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			return offsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero;
		}
	}

	// A blank placeholder image: a name and a size.
	public class Texture : Object
	{
		public Texture(string name, int width, int height)
		{
			this.name = name;
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }
		public int height { get; private set; }
	}
}
