/*
 * Pressing H spawns 200 cubes along a conical spiral.
 */
using UnityEngine;

public class conicalHelix : MonoBehaviour {

	public Transform testCube;

	void Update () 
	{
		if(Input.GetKeyDown("h"))
			formConicalSpiral(200,69);
	}
	
	public void formConicalSpiral(float theAmt,float angularFreq)
	{
		for(int x=0;x<theAmt;x++)
		{

			 // The index x sets both the height and the radius, so the spiral widens as it rises.
			 // The angle is angularFreq times x, in radians.
			 Instantiate(testCube,
				new Vector3(x*Mathf.Cos(angularFreq*x),x,x*Mathf.Sin(angularFreq*x)),
				Quaternion.identity);

		}
	}
}
