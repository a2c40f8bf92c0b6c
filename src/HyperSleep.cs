/*
 * Plays the HyperSleepOpen animation and sound once, then disables itself.
 */
using UnityEngine;

public class HyperSleep : MonoBehaviour {	
	void Update() {
		animation.Play("HyperSleepOpen");
		audio.Play();
		enabled = false;
	}
}
