// Stand-in for the Unity engine, not the engine itself: the built-in components and assets that
// src/ touches, holding their values; nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object { }

	public class Renderer : Component {
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		/// <summary>Each instance's mesh moved by its matrix; a null mesh is skipped.</summary>
		public void CombineMeshes(CombineInstance[] combine) {
			List<Vector3> v = new List<Vector3>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine) {
				if (c.mesh == null) continue;
				foreach (int i in c.mesh.triangles) t.Add(i + v.Count);
				foreach (Vector3 p in c.mesh.vertices) v.Add(c.transform.MultiplyPoint3x4(p));
			}
			vertices = v.ToArray();
			triangles = t.ToArray();
		}
	}

	public class Canvas : Component { }

	public class Animator : Component {
		public float speed = 1;
	}

	public class ParticleSystem : Component {
		public float emissionRate;
	}

	public class AudioSource : Component {
		public float volume = 1;
	}
}
