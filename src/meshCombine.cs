using UnityEngine;

public class meshCombine : MonoBehaviour {
	public GameObject[] cubes;

// this is where we store the original for the combine

	void Start ( )
	{ 
		cubes = GameObject.FindGameObjectsWithTag("Cube");
		comb();
	}  // end start
	
	// Update is called once per frame
	void Update () { 
	   
	}
	
	public void comb()
   {  // start combine dude 

		 CombineInstance[] combine = new CombineInstance[cubes.Length];
		Debug.Log(combine.Length);
		int x=0;
		foreach(GameObject cube in cubes)
		{
			MeshFilter mf = cube.GetComponent<MeshFilter>();
			combine[x].mesh = mf.mesh;
			combine[x].transform = cube.transform.localToWorldMatrix;
			x++;
		}
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		gameObject.AddComponent("MeshCollider");
      } // end combine dude
 
	
} // end class
