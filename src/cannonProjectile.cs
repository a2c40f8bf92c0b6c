/*
 * A fired shot: cannon calls setUpDmg to copy the damage values, and a trigger hit on a Hull or
 * SailCloth collider sends hull or sail damage plus crew damage up the hit object's parents, then
 * destroys the shot. Any solid collision destroys it without damage. rotateOnFire spins it while
 * in flight.
 */
using UnityEngine;
using System.Collections;

public class cannonProjectile : MonoBehaviour {
	
	public GameObject explosion;
	public bool rotateOnFire;
	private float hullDamage;
	private float sailDamage;
	private float crewChanceDmg;
	public bool debugExplodePosition;
	
	void Start(){
		if(rotateOnFire){
			StartCoroutine(rotateOnFly());
		}
	}
	
	void OnCollisionEnter(){
		if(debugExplodePosition){
			Debug.Log("Exploded at "+this.transform.position);
		}
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Triggers with any other tag are ignored and the shot keeps flying.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(debugExplodePosition){
			Debug.Log("Exploded at "+this.transform.position);
		}
		if(other.tag=="Hull"){
			if(explosion){
				Instantiate(explosion,this.transform.position,Quaternion.identity);
			}
			other.SendMessageUpwards("applyHullDamage",hullDamage,SendMessageOptions.DontRequireReceiver);
			other.SendMessageUpwards("applyCrewDamage",crewChanceDmg,SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}else if(other.tag =="SailCloth"){
			if(explosion){
				Instantiate(explosion,this.transform.position,Quaternion.identity);
			}
			other.SendMessageUpwards("applySailDamage",this.sailDamage,SendMessageOptions.DontRequireReceiver);
			other.SendMessageUpwards("applyCrewDamage",crewChanceDmg,SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject);
		}
	}
	
	public IEnumerator rotateOnFly(){
		while(true){
			// 900 degrees per second about both x and z.
			transform.Rotate(Time.deltaTime*900,0,Time.deltaTime*900);
			yield return 0;
		}
	}
	
	/// <summary>
	/// All three damage values stay 0 until this runs.
	/// </summary>
	public void setUpDmg(projectileInfo info){
		hullDamage = info.hullDamage;
		sailDamage = info.sailDamage;
		crewChanceDmg = info.crewPercentageDmg;
	}
	
}
