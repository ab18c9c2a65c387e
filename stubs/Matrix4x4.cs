// Stand-in for the engine: a 4x4 matrix, column-major (m[i]: i = row + 4 * column), as the engine stores it.
using System;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		Vector4 c0, c1, c2, c3;

		public float this[int row, int column]
		{
			get => this[row + column * 4];
			set => this[row + column * 4] = value;
		}

		public float this[int i]
		{
			get
			{
				switch (i >> 2)
				{
					case 0: return c0[i & 3];
					case 1: return c1[i & 3];
					case 2: return c2[i & 3];
					case 3: return c3[i & 3];
					default: throw new IndexOutOfRangeException("Invalid matrix index");
				}
			}
			set
			{
				switch (i >> 2)
				{
					case 0: c0[i & 3] = value; break;
					case 1: c1[i & 3] = value; break;
					case 2: c2[i & 3] = value; break;
					case 3: c3[i & 3] = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index");
				}
			}
		}

		public static Matrix4x4 Scale(Vector3 s)
		{
			Matrix4x4 m = new Matrix4x4();
			m[0, 0] = s.x;
			m[1, 1] = s.y;
			m[2, 2] = s.z;
			m[3, 3] = 1f;
			return m;
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m = new Matrix4x4();
			m.c0 = q * new Vector3(s.x, 0f, 0f);
			m.c1 = q * new Vector3(0f, s.y, 0f);
			m.c2 = q * new Vector3(0f, 0f, s.z);
			m.c3 = new Vector4(pos.x, pos.y, pos.z, 1f);
			return m;
		}

		// OpenGL style: the view looks down -z, depth maps to [-1, 1].
		public static Matrix4x4 Perspective(float fov, float aspect, float near, float far)
		{
			Matrix4x4 m = new Matrix4x4();
			float f = 1f / Mathf.Tan(fov * Mathf.Deg2Rad * 0.5f);
			m[0, 0] = f / aspect;
			m[1, 1] = f;
			m[2, 2] = (far + near) / (near - far);
			m[2, 3] = 2f * far * near / (near - far);
			m[3, 2] = -1f;
			return m;
		}

		// Gauss-Jordan elimination with partial pivoting; a singular matrix gives the zero matrix.
		public Matrix4x4 inverse
		{
			get
			{
				double[,] a = new double[4, 8];
				for (int r = 0; r < 4; r++)
				{
					for (int c = 0; c < 4; c++)
						a[r, c] = this[r, c];
					a[r, r + 4] = 1;
				}
				for (int c = 0; c < 4; c++)
				{
					int p = c;
					for (int r = c + 1; r < 4; r++)
						if (Math.Abs(a[r, c]) > Math.Abs(a[p, c]))
							p = r;
					if (Math.Abs(a[p, c]) < 1e-12)
						return new Matrix4x4();
					for (int k = 0; k < 8; k++)
					{
						double t = a[c, k];
						a[c, k] = a[p, k];
						a[p, k] = t;
					}
					double d = a[c, c];
					for (int k = 0; k < 8; k++)
						a[c, k] /= d;
					for (int r = 0; r < 4; r++)
					{
						double f = a[r, c];
						if (r != c && f != 0)
							for (int k = 0; k < 8; k++)
								a[r, k] -= f * a[c, k];
					}
				}
				Matrix4x4 m = new Matrix4x4();
				for (int i = 0; i < 16; i++)
					m[i & 3, i >> 2] = (float)a[i & 3, (i >> 2) + 4];
				return m;
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int i = 0; i < 16; i++)
			{
				int r = i & 3, c = i >> 2;
				m[i] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
			}
			return m;
		}

		public static Vector4 operator *(Matrix4x4 m, Vector4 v) => m.c0 * v.x + m.c1 * v.y + m.c2 * v.z + m.c3 * v.w;

		public Vector3 MultiplyPoint(Vector3 p)
		{
			Vector4 v = this * new Vector4(p.x, p.y, p.z, 1f);
			return (Vector3)v / v.w;
		}

		public Vector3 MultiplyVector(Vector3 v) => (Vector3)(c0 * v.x + c1 * v.y + c2 * v.z);
	}
}
