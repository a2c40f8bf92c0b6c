/*
 * Keeps a rigidbody afloat using four probe transforms. Each physics step pushes up at one probe
 * that is below the water and down at one probe that rides too high. Because the forces act at the
 * probes rather than the centre, the body gets lift and a righting torque.
 */
using UnityEngine;

public class bouyancyTest : MonoBehaviour {

	public Transform sph1;
	public Transform sph2;
	public Transform sph3;
	public Transform sph4;

	public float waterLevel;
	public float highlLevel;
	public float theForce;

	void Start ()
	{
	
	}

	void FixedUpdate ()
	{
		// Only the first probe below waterLevel, checked in order 1 to 4, gets theForce upward.
		// For example, with waterLevel 0 a probe at y -0.2 qualifies.
		if(sph1.position.y < waterLevel)
			rigidbody.AddForceAtPosition(Vector3.up * theForce,sph1.position,ForceMode.Force);
		else if(sph2.position.y < waterLevel)
			rigidbody.AddForceAtPosition(Vector3.up * theForce,sph2.position,ForceMode.Force);
		else if(sph3.position.y < waterLevel)
			rigidbody.AddForceAtPosition(Vector3.up * theForce,sph3.position,ForceMode.Force);
		else if(sph4.position.y < waterLevel)
			rigidbody.AddForceAtPosition(Vector3.up * theForce,sph4.position,ForceMode.Force);

		// The downward push goes to the first probe above waterLevel plus highlLevel, checked 2,
		// 3, 4 and then 1. With waterLevel 0 and highlLevel 1, that means any probe above y 1.
		if(sph2.position.y > waterLevel+highlLevel)
			rigidbody.AddForceAtPosition(-Vector3.up * theForce,sph2.position,ForceMode.Force);
		else if(sph3.position.y > waterLevel+highlLevel)
			rigidbody.AddForceAtPosition(-Vector3.up * theForce,sph3.position,ForceMode.Force);
		else if(sph4.position.y > waterLevel+highlLevel)
			rigidbody.AddForceAtPosition(-Vector3.up * theForce,sph4.position,ForceMode.Force);
		else if(sph1.position.y > waterLevel+highlLevel)
			rigidbody.AddForceAtPosition(-Vector3.up * theForce,sph1.position,ForceMode.Force);

	}
}
