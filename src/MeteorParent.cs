/*
 * Moves a meteor along one lane of waypoints read from MeteorManager.universalAsteriodLane.
 * mp_start stores the lane, speed and looping flag, then starts a per-frame coroutine that picks
 * the target node and steers toward it. A looped path wraps its target back to node 0. A
 * non-looped path teleports the meteor to node 0 and aims it at node 1.
 */
using UnityEngine;
using System.Collections;

public class MeteorParent : MonoBehaviour {
	private float MovSpeed;
	private int currentLane;
	private int currentNode;
	private bool loopedPath=false;
	
	private float RotSpeed = 3.0f;

	public void mp_start(int lane,float speed,bool looppath){
		MovSpeed = speed;
		currentLane = lane;
		loopedPath = looppath;
		StartCoroutine(startCircling());
	}

	public int mp_getID(){
		return currentLane;
	}

	public IEnumerator startCircling() {
	    while(true){
			// A node counts as reached within 10 units, and only then does the target index move
			// on.
			if(Vector3.Distance(MeteorManager.universalAsteriodLane[currentLane][currentNode].position,transform.position)<10) {
				// On a non-looped path the meteor jumps back to the first node and heads for the
				// second, so each run restarts from the lane's start.
				if(currentNode == (MeteorManager.universalAsteriodLane[currentLane].Length-1) && !loopedPath){
					currentNode = 1;
					transform.position = MeteorManager.universalAsteriodLane[currentLane][0].position;
					transform.rotation = Quaternion.identity;
				}else if(currentNode == (MeteorManager.universalAsteriodLane[currentLane].Length-1) && loopedPath){
					currentNode=0;
				}else{
					currentNode++;
				}
			}
			moveToNode();
	        yield return 0;
	    }
	}

	public void moveToNode() {
			//DONT TOUCH MOVEMENT SYSTEM!!! IT WORKS!!!
		Vector3 relativePos = MeteorManager.universalAsteriodLane[currentLane][currentNode].position - transform.position;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(relativePos), RotSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z);
		Vector3 forwardS = transform.TransformDirection(Vector3.forward);
		float dot = Vector3.Dot(forwardS, relativePos.normalized);
		// Speed scales with how squarely the meteor faces the node: facing it gives full MovSpeed,
		// 60 degrees off gives dot 0.5 and half speed, and facing away clamps to 0 so it turns in
		// place.
		dot = Mathf.Clamp01(dot);
		relativePos = forwardS * MovSpeed * dot;
		transform.Translate(relativePos * Time.deltaTime ,Space.World);
	}

}
