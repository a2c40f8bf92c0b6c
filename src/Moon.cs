/*
 * Each frame keeps the moon facing its planet and swings it around the planet's position about
 * OrbitRotation at orbitspeed degrees per second.
 */
using UnityEngine;

public class Moon : MonoBehaviour {
    public float orbitspeed;
	public Vector3 OrbitRotation;
	public  Transform planet;
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(planet);
		transform.RotateAround(planet.position,OrbitRotation,orbitspeed*Time.deltaTime);
	}
}
