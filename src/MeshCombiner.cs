/*
 * On Start, merges every MeshFilter mesh under this object into one new mesh, deactivates the
 * source objects and assigns targetMaterial. Each mesh is baked with its localToWorldMatrix.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshCombiner : MonoBehaviour {
	public Material targetMaterial;
	// Use this for initialization
	void Start () {
		// GetComponentsInChildren includes this object's own MeshFilter, so the loop also
		// deactivates this object. That is why it is reactivated after the merge.
		MeshFilter[] original_filters = GetComponentsInChildren<MeshFilter>();

		CombineInstance[] combine = new CombineInstance[original_filters.Length];
		
		for (int i = 0; i < original_filters.Length; i++){
			combine[i].mesh = original_filters[i].sharedMesh;
			combine[i].transform = original_filters[i].transform.localToWorldMatrix;
			original_filters[i].gameObject.SetActive(false);
			
		}
		
		print(combine.Length);

		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.gameObject.SetActive(true);
		transform.gameObject.renderer.material = targetMaterial;
	}
	
	/// <summary>
	/// Turns each triangle (a,b,c) into the line pairs a-b, b-c and c-a, so the output is twice as
	/// long as the input. For example, {0,1,2} becomes {0,1,1,2,2,0}. The input length must be a
	/// multiple of three.
	/// </summary>
	public int[] MakeIndices(int[] triangles) {
		int[] lines = new int[2*triangles.Length];
		
		int curline = 0;
		for(int i=0;i<triangles.Length;i+=3) {
			lines[curline++] = triangles[i];
			lines[curline++] = triangles[i+1];

			lines[curline++] = triangles[i+1];
			lines[curline++] = triangles[i+2];
			
			lines[curline++] = triangles[i+2];
			lines[curline++] = triangles[i];
		}
		
		return lines;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
