/*
 * Spins the planet by rotatio times speed degrees per second, reversed when negateRotation is set.
 * When isOrbiting is set, it also swings the planet around the point OrbitAxis, using
 * OrbitRotation as the axis, at orbitspeed degrees per second.
 */
using UnityEngine;

public class Planet : MonoBehaviour {
    public float speed;
    public float orbitspeed;
    public Vector3 rotatio;
	public Vector3 OrbitRotation;
	public Vector3 OrbitAxis;
	public bool negateRotation;
	public bool isOrbiting;
	
	// Update is called once per frame
	void Update () {
		if(negateRotation){
		transform.Rotate(-rotatio *speed* Time.deltaTime);
		}else{
		transform.Rotate(rotatio *speed* Time.deltaTime);
		}
		
		if(isOrbiting){
		transform.RotateAround(OrbitAxis,OrbitRotation,orbitspeed*Time.deltaTime);
		}
	}
}
