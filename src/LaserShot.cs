/*
 * Moves along its starting forward at 950 units a second, vanishing after four seconds or within
 * 50 units of a collider ahead.
 */
using UnityEngine;

public class LaserShot : MonoBehaviour {

	Vector3 fwd;
	
	void Start () {
		Destroy (gameObject, 4);
		fwd = transform.TransformDirection(Vector3.forward);
		
	}
	
	
	void Update () {
		transform.Translate (fwd * 950 * Time.deltaTime, Space.World);
		
	}
	
	void LateUpdate () {
		if(Physics.Raycast(transform.position, fwd, 50))
			Destroy (gameObject);
	}
	
	
}
