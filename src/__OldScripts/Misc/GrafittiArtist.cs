/*
 * Builds a mesh from the public vertex and triangle lists, seeded with DesiredPosition, and
 * reloads both lists into it every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrafittiArtist : MonoBehaviour 
{
	public List<Vector3> vertices = new List<Vector3>();
	public List<int> triangles = new List<int>();
	public Vector3 DesiredPosition;
	Mesh mesh;
	// Use this for initialization
	void Awake () 
	{
		mesh = new Mesh();
		GetComponent<MeshFilter>().mesh = mesh;
		vertices.Add(DesiredPosition);
		mesh.vertices = vertices.ToArray ();
		var col = GetComponent<MeshCollider> (); 
		Destroy (col);
		col = gameObject.AddComponent<MeshCollider> ();



	}

	void Update()
	{
		// Vertices go in before triangles, because Unity rejects triangle indices beyond the
		// current vertex count.
		mesh.vertices = vertices.ToArray ();
		mesh.triangles = triangles.ToArray ();
	}
}
