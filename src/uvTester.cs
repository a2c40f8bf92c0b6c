/*
 * Logs a plane mesh's UVs when W is pressed and its normals when Q is pressed.
 */
using UnityEngine;

public class uvTester : MonoBehaviour {

	public GameObject plane;
	public Mesh planeMsh;
	
	void Start () {
		// Caches the shared mesh, while the key handlers read the filter's mesh property instead.
		planeMsh = plane.GetComponent<MeshFilter>().sharedMesh;
	}
	
	void Update () {
	    if(Input.GetKeyDown("w"))
			readUV(plane.GetComponent<MeshFilter>().mesh);
		if(Input.GetKeyDown("q"))
			readNormals(plane.GetComponent<MeshFilter>().mesh);
	
	}
	
	public void readUV(Mesh mesh)
	{
		// Logs the UV and vertex counts first so they can be compared.
		Debug.Log(mesh.uv.Length+" "+mesh.vertices.Length);
		for(int u=0;u<mesh.uv.Length;u++)
		{
			Debug.Log(mesh.uv[u]);
		}
	}

	public void readNormals(Mesh mesh)
	{
		for(int u=0;u<mesh.normals.Length;u++)
		{
			Debug.Log(mesh.normals[u]);
		}
	}
}
