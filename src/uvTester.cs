using UnityEngine;

public class uvTester : MonoBehaviour {

	public GameObject plane;
	public Mesh planeMsh;
	
	void Start () {
		planeMsh = plane.GetComponent<MeshFilter>().sharedMesh;
	}
	
	void Update () {
	    if(Input.GetKeyDown("w"))
			readUV(plane.GetComponent<MeshFilter>().mesh);
		if(Input.GetKeyDown("q"))
			readNormals(plane.GetComponent<MeshFilter>().mesh);
	
	}
	
	public void readUV(Mesh xmesh)
	{
		Debug.Log(xmesh.uv.Length+" "+xmesh.vertices.Length);
		for(int u=0;u<xmesh.uv.Length;u++)
		{
			Debug.Log(xmesh.uv[u]);
		}
	}

	public void readNormals(Mesh xmesh)
	{
		for(int u=0;u<xmesh.normals.Length;u++)
		{
			Debug.Log(xmesh.normals[u]);
		}
	}
}
