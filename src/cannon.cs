/*
 * Spawns a projectile at the cannon tip carrying the current damage settings, and for staggered
 * broadsides asks its parents to play a sound in the next LateUpdate.
 */
using UnityEngine;

public class cannon : MonoBehaviour {
	
	public Transform cannonTip;
	public ParticleEmitter cannonBlast;
	public float curFrame;
	
	public void unleashProjectile(cannonSettings settings){
		GameObject projectile = (GameObject)Instantiate(settings.projInUse.projectilePrefab,cannonTip.transform.position,Quaternion.identity);
		projectile.SendMessage("setUpDmg",settings.projInUse,SendMessageOptions.DontRequireReceiver);
		// Velocity follows the tip's local up axis at 200 units per second, so the tip's up must
		// point out of the barrel.
		projectile.rigidbody.velocity = cannonTip.up * 200;
		
		// With a nonzero fireInterval each shot records its frame so LateUpdate plays one sound
		// per shot; with zero interval shipManager plays one sound for the whole broadside.
		if(settings.fireInterval!=0){
			curFrame= Time.frameCount;
		}
	}
	
	public void LateUpdate(){
		if(curFrame!=0){
		SendMessageUpwards("playSound",SendMessageOptions.DontRequireReceiver);
		curFrame=0;
		}
	}
	
	public void Start(){
		cannonBlast = GetComponentInChildren<ParticleEmitter>();
		if(cannonBlast){
			cannonBlast.emit = false;
		}
	}
	
}
