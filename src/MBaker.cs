using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Merges the wall planes into one mesh on its own object, so each wall is drawn once.
/// </summary>
public class MBaker : MonoBehaviour {
	public Material[] materials;
	
	public void Bake(GameObject[] planes, int nommat)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (GameObject p in planes)
		{
			Mesh m = p.GetComponent<MeshFilter>().mesh;
			int first = vertices.Count;
			// each vertex goes to the world as the plane's transform places it, then into our space
			foreach (Vector3 v in m.vertices)
				vertices.Add(transform.InverseTransformPoint(p.transform.TransformPoint(v)));
			foreach (int t in m.triangles)
				triangles.Add(first + t);
			p.GetComponent<Renderer>().enabled = false;
		}
		Mesh baked = new Mesh();
		baked.vertices = vertices.ToArray();
		baked.triangles = triangles.ToArray();
		GetComponent<MeshFilter>().mesh = baked;
		GetComponent<Renderer>().material = materials[nommat];
	}
}
