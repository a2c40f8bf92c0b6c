/*
 * After a 30-second delay, every 8 seconds broadcasts fireRightCannons to this object and all of
 * its children.
 */
using UnityEngine;

public class AIenemy : MonoBehaviour {

	// Use this for initialization
	void Start () {
        InvokeRepeating("autoFire", 30, 8);
	}
	
	public void autoFire () {
		gameObject.BroadcastMessage("fireRightCannons", SendMessageOptions.DontRequireReceiver);
	}
}
