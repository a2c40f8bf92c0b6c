/*
 * Destroys any object whose collider enters this trigger.
 */
using UnityEngine;

public class deathCollider : MonoBehaviour {
	
	void OnTriggerEnter(Collider other){
		Destroy(other.gameObject);
	}
	
	
}
