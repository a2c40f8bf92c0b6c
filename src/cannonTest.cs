/*
 * Fires a cannon: it plays the animation and a sound, bursts the child particle emitter, and
 * launches a projectile from the tip.
 */
using UnityEngine;

public class cannonTest : MonoBehaviour {

	public Transform projectile;
	public AudioClip soundExplode;
	public ParticleEmitter cannonBlast;

	public Transform tip;
	
	void Start ()
	{
		cannonBlast = GetComponentInChildren<ParticleEmitter>();
		if(cannonBlast)
		{
			// Continuous emission is turned off so that particles appear only in the 200-particle
			// burst of each shot.
			cannonBlast.emit = false;
		}
	}
	
	public void fireCannon()
	{
		animation.Play();
		if(soundExplode)
		{
			AudioSource.PlayClipAtPoint(soundExplode,transform.position);
		}
		if(cannonBlast)
		{
			cannonBlast.Emit(200);
		}
		if(tip)
		{
			Transform firedProjectile;
			firedProjectile = Instantiate(projectile,tip.transform.position,Quaternion.identity) as Transform;
			// The impulse is the tip's forward direction tilted up by 0.1, times 100, so forward
			// (0,0,1) gives (0,10,100). The projectile prefab needs a rigidbody.
			firedProjectile.rigidbody.AddForce((tip.forward+new Vector3(0,0.1f,0))*100f,ForceMode.Impulse);
		}
	}
}
