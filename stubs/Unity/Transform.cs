// Stand-in for the Unity engine, not the engine itself: transforms and the plain math types, with
// only what src/ does with them. Transforms carry no scale.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Matrix4x4 local = Matrix4x4.identity;
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }

		public void SetParent(Transform newParent, bool worldPositionStays) {
			Matrix4x4 world = localToWorldMatrix;
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays) SetWorld(world);
		}

		public Matrix4x4 localToWorldMatrix => parent == null ? local : parent.localToWorldMatrix * local;

		public Vector3 position {
			get => localToWorldMatrix.MultiplyPoint3x4(Vector3.zero);
			set => SetWorld(localToWorldMatrix.WithPosition(value));
		}

		public Vector3 eulerAngles {
			get => localToWorldMatrix.EulerAngles();
			set => SetWorld(Matrix4x4.Euler(value).WithPosition(position));
		}

		/// <summary>Turns about its own axes.</summary>
		public void Rotate(float x, float y, float z) => local = local * Matrix4x4.Euler(new Vector3(x, y, z));

		/// <summary>Turns the forward (z) axis to the target, keeping world up.</summary>
		public void LookAt(Transform target) {
			Vector3 forward = (target.position - position).normalized;
			Vector3 right = Vector3.Cross(new Vector3(0, 1, 0), forward).normalized;
			SetWorld(Matrix4x4.Axes(right, Vector3.Cross(forward, right), forward, position));
		}

		void SetWorld(Matrix4x4 world) => local = parent == null ? world : parent.localToWorldMatrix.inverse * world;

		internal Transform Clone(GameObject owner) {
			Transform copy = (Transform)MemberwiseClone();
			copy.gameObject = owner;
			copy.children = new List<Transform>();
			copy.parent = null;
			return copy;
		}
	}

	public class RectTransform : Transform {
		public Vector2 offsetMin;
		public Vector2 offsetMax;

		/// <summary>Setting it keeps the centre.</summary>
		public Vector2 sizeDelta {
			// This is always offsetMax minus offsetMin, since there are no anchors; in Unity that
			// equals sizeDelta only when the anchors coincide.
			get => new Vector2(offsetMax.x - offsetMin.x, offsetMax.y - offsetMin.y);
			set {
				Vector2 centre = new Vector2((offsetMin.x + offsetMax.x) / 2, (offsetMin.y + offsetMax.y) / 2);
				offsetMin = new Vector2(centre.x - value.x / 2, centre.y - value.y / 2);
				offsetMax = new Vector2(centre.x + value.x / 2, centre.y + value.y / 2);
			}
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		/// <summary>
		/// A zero vector gives NaN components here, whereas Unity returns the zero vector for very
		/// short vectors.
		/// </summary>
		public Vector3 normalized => this * (1 / magnitude);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	/// <summary>Row-major; rotations are Unity's Euler order, z then x then y.</summary>
	public struct Matrix4x4 {
		/// <summary>
		/// A default Matrix4x4 has a null array, so any use of it throws, whereas Unity's default
		/// matrix is all zeros.
		/// </summary>
		readonly float[] m;
		Matrix4x4(float[] m) => this.m = m;
		public float this[int row, int column] => m[row * 4 + column];
		public static Matrix4x4 identity => new Matrix4x4(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
			float[] r = new float[16];
			for (int i = 0; i < 16; i++) {
				for (int k = 0; k < 4; k++) r[i] += a[i / 4, k] * b[k, i % 4];
			}
			return new Matrix4x4(r);
		}

		public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(Row(0, p), Row(1, p), Row(2, p));
		float Row(int i, Vector3 p) => m[i * 4] * p.x + m[i * 4 + 1] * p.y + m[i * 4 + 2] * p.z + m[i * 4 + 3];

		internal static Matrix4x4 Axes(Vector3 x, Vector3 y, Vector3 z, Vector3 t) =>
			new Matrix4x4(new float[] { x.x, y.x, z.x, t.x, x.y, y.y, z.y, t.y, x.z, y.z, z.z, t.z, 0, 0, 0, 1 });

		internal Matrix4x4 WithPosition(Vector3 t) => Axes(new Vector3(m[0], m[4], m[8]), new Vector3(m[1], m[5], m[9]), new Vector3(m[2], m[6], m[10]), t);

		/// <summary>The inverse of a rotation and a move.</summary>
		public Matrix4x4 inverse {
			get {
				Vector3 t = new Vector3(m[3], m[7], m[11]);
				Vector3 x = new Vector3(m[0], m[4], m[8]), y = new Vector3(m[1], m[5], m[9]), z = new Vector3(m[2], m[6], m[10]);
				return new Matrix4x4(new float[] { x.x, x.y, x.z, -Dot(x, t), y.x, y.y, y.z, -Dot(y, t), z.x, z.y, z.z, -Dot(z, t), 0, 0, 0, 1 });
			}
		}

		static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q) {
			float x = q.x, y = q.y, z = q.z, w = q.w;
			return Axes(new Vector3(1 - 2 * (y * y + z * z), 2 * (x * y + w * z), 2 * (x * z - w * y)),
				new Vector3(2 * (x * y - w * z), 1 - 2 * (x * x + z * z), 2 * (y * z + w * x)),
				new Vector3(2 * (x * z + w * y), 2 * (y * z - w * x), 1 - 2 * (x * x + y * y)), pos);
		}

		internal static Matrix4x4 Euler(Vector3 degrees) {
			float r = MathF.PI / 180, x = degrees.x * r, y = degrees.y * r, z = degrees.z * r;
			float cx = MathF.Cos(x), sx = MathF.Sin(x), cy = MathF.Cos(y), sy = MathF.Sin(y), cz = MathF.Cos(z), sz = MathF.Sin(z);
			return new Matrix4x4(new float[] {
				cy * cz + sy * sx * sz, -cy * sz + sy * sx * cz, sy * cx, 0,
				cx * sz, cx * cz, -sx, 0,
				-sy * cz + cy * sx * sz, sy * sz + cy * sx * cz, cy * cx, 0,
				0, 0, 0, 1 });
		}

		internal Vector3 EulerAngles() {
			float d = 180 / MathF.PI, sx = Math.Clamp(-m[6], -1, 1);
			Vector3 e = MathF.Abs(sx) > 0.9999f
				? new Vector3(MathF.Asin(sx), MathF.Atan2(-m[8], m[0]), 0)
				: new Vector3(MathF.Asin(sx), MathF.Atan2(m[2], m[10]), MathF.Atan2(m[4], m[5]));
			return new Vector3((e.x * d + 360) % 360, (e.y * d + 360) % 360, (e.z * d + 360) % 360);
		}
	}
}
