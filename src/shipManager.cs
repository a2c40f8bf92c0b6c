/*
 * Runs one ship. On Awake it finds the lanes, the sea collider and its controllers, and derives
 * speed, fire range and fire interval from captain and ship attributes. On Start it binds cannon
 * data to slot children, spawns a cannon under each, selects the first projectile and starts
 * following a lane. Broadsides are coroutines that fire each cannon in turn. Projectile messages
 * lower hull, sail and crew, crew loss recomputes speed, and a hull at zero sinks the ship.
 */
using UnityEngine;
using System.Collections;

// info holder for cannon properties
[System.Serializable]
public class cannonInfo{
	public GameObject cannonGameObject;
	public Transform cannonHolder;
	public cannon cannonMechanism;
}

[System.Serializable]
public class projectileInfo{
	public float hullDamage;
	public float sailDamage;
	public float crewPercentageDmg;
	public GameObject projectilePrefab;
}

[System.Serializable]
public class cannonSettings{
	public projectileInfo projInUse;
	public float fireRange;
	public float fireAccuracy;
	public float fireInterval;
}

public class shipManager : MonoBehaviour {
	
	public projectileInfo[] projectiles;
	public cannonSettings CannonSettings;
	public cannonInfo[] leftSideCannon;
	public cannonInfo[] rightSideCannon;
	public cannonInfo[] specialCannon;
	
	public Transform cannonLeftSlot;
	public Transform cannonRightSlot;
	/// <summary>
	/// Seconds between broadsides; FireNext holds the earliest time the next one may start.
	/// </summary>
	public float FireRate = 20;
	
	public GameObject globalCannon;
	
	public float FireNext;
	
	private laneManager gameLanes;
	private Transform[] currentLane;
	[HideInInspector]
	public float shipMovementSpeed;
	
	[HideInInspector]
	public float shipRotationSpeed=1;
	private Transform nextNode;
	private int nodeCount;
	
	public int startingNode;
	private CharacterController charControl;
	
	public captainAttributes captainAtts;
	public shipAttributes shipAtts;
	
	public playerControl PlayerControl;
	private Collider theSea;
	
	void Awake(){
			initAllComponents();
			initGlobalInfos();
	}
	
	void Start(){
			initializeAllCannons();
			initiallizeArmament();
			initLaneMovement();
	}
	
	public void initializeAllCannons(){
		Debug.Log(this.gameObject.name + " > " + Time.time + " < Initializing all cannons. . . ."); 
		
		initCannonSlots(cannonRightSlot,rightSideCannon);
		initCannons(rightSideCannon);
		
		initCannonSlots(cannonLeftSlot,leftSideCannon);
		initCannons(leftSideCannon);
		
		Debug.Log(this.gameObject.name + " > " + Time.time + " < Initializing all cannons DONE!"); 
	}
	
	public void initiallizeArmament(){
		CannonSettings.projInUse = projectiles[0];
	}
	
	/// <summary>
	/// Pairs slot children with cannonInfo entries in hierarchy order and renames them Cannon0,
	/// Cannon1, ...; children beyond the array length are skipped.
	/// </summary>
	public void initCannonSlots(Transform curSlot,cannonInfo[] curCannons){
		if(curCannons.Length!=0){
			int x =0;
			foreach(Transform children in curSlot){
				if(x==curCannons.Length){
					break;
				}
				children.gameObject.name = "Cannon"+x;
				curCannons[x].cannonHolder = children;
				x++;
			}
		}
	}
	
	public void initCannons(cannonInfo[] curCannons){
		if(curCannons.Length!=0){
			for(int x = 0;x<curCannons.Length;x++){
				// Each cannon copy takes its holder's pose and is parented to it so it moves with
				// the ship.
				GameObject newcan = (GameObject)Instantiate(globalCannon,curCannons[x].cannonHolder.position,curCannons[x].cannonHolder.rotation);
				curCannons[x].cannonMechanism = newcan.GetComponentInChildren<cannon>();
				newcan.transform.parent = curCannons[x].cannonHolder.transform;
			}
		}
	}
	
	// fire Mechanism
	
	public IEnumerator fireCannons(cannonInfo[] curCannons){
			// After an idle spell longer than FireRate, FireNext is pulled to just before now.
			// E.g. FireRate 20, FireNext 10, now 50: FireNext becomes 50 minus a frame, the
			// broadside fires, and FireNext is about 70, so a call at 60 is refused.
			// StartCoroutine runs this far at once, so a repeated call in the same frame already
			// sees the new FireNext.
			if (Time.time - FireRate > FireNext) FireNext = Time.time - Time.deltaTime;
			if (FireNext < Time.time && curCannons.Length!=0) {
				FireNext += FireRate;
				// With no stagger one sound covers the broadside; otherwise each cannon plays its
				// own from LateUpdate.
				if(CannonSettings.fireInterval==0){
				gameObject.BroadcastMessage("playSound",SendMessageOptions.DontRequireReceiver);
				}
				for(int x=0;x<curCannons.Length;x++){
					curCannons[x].cannonMechanism.unleashProjectile(CannonSettings);
					yield return new WaitForSeconds(CannonSettings.fireInterval);
				}
			}
	}
	
	public void fireLeftCannons(){
		StartCoroutine(fireCannons(leftSideCannon));
	}
	
	public void fireRightCannons(){
		StartCoroutine(fireCannons(rightSideCannon));
	}
	
	public void playSound(){
		audio.Play();
	}
	
	// Initial components!
	public void initAllComponents(){
		gameLanes = GameObject.Find("Lanes").GetComponent<laneManager>();
		theSea = (Collider)GameObject.Find("SeaCollider").GetComponent("Collider");
		charControl = (CharacterController)GetComponent("CharacterController");
		PlayerControl = GetComponent<playerControl>();
	}
	
	/// <summary>
	/// Ships always start on the outer lane. startingNode is 1-based, so it must lie between 1 and
	/// that lane's node count.
	/// </summary>
	public void initLaneMovement(){
				changeLane(0);
				// player starting position on the Lane
				nodeCount = startingNode-1;
				
				nextNode = currentLane[nodeCount];
				// Start the Circle Movement Process
				StartCoroutine(startCircling());
	}
		
		// Lane Movement
	public IEnumerator startCircling() {
	    while(true){
			// The ship picks a new target within 5 units of the current one. nodeCount is kept
			// across changeLane, so the ship continues from the same index on the new lane.
			if(Vector3.Distance(nextNode.position,transform.position)<5) {
				nextNode = findNextNode();
			}
			moveToNode(nextNode);
	        yield return 0;
	    }
	}
	
	/// <summary>
	/// Lanes 0, 1 and 2 are outer, mid and inner; any other ID only logs, and the current lane
	/// stays.
	/// </summary>
	public void changeLane(int laneID){
					if(laneID ==0){
						currentLane = gameLanes.outerLaneNodes;
					}else if(laneID==1){
						currentLane = gameLanes.midLaneNodes;
					}else if(laneID==2){
						currentLane = gameLanes.innerLaneNodes;
					}else{
						Debug.Log(gameObject.name+" changeLane failed! the lane do not exist. ");
					}
	}
	
	public Transform findNextNode(){
			// nodeCount is the index handed out next and wraps to 0 past the last node, so the
			// ship loops its lane.
			if(nodeCount == currentLane.Length){
				nodeCount=0;
			}
			nextNode = currentLane[nodeCount];
			nodeCount ++;
			return nextNode;
	}
	
	public void moveToNode(Transform node) {
			//DONT TOUCH MOVEMENT SYSTEM!!! IT WORKS!!!
		Vector3 relativePos = node.position - transform.position;
		// Height is dropped so the ship only yaws toward the node, and the next lines keep pitch
		// and roll at 0.
		relativePos.y = 0;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(relativePos), shipRotationSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
		Vector3 forwardS = transform.TransformDirection(Vector3.forward);
		float dot = Vector3.Dot(forwardS, relativePos.normalized);
		dot = Mathf.Clamp01(dot);
			
		// SimpleMove takes units per second and applies gravity itself, so no deltaTime is applied
		// here.
		relativePos = forwardS * shipMovementSpeed * dot;
		charControl.SimpleMove(relativePos);
	}
	
	// calculate ships movement speed and stuff
	
	public void initGlobalInfos(){
			shipMovementSpeed = calculateTotalSpeed();
			CannonSettings.fireRange = calculateTotalFireRange();
			CannonSettings.fireInterval = captainAtts.fireMaxInterval;
	}
	
	public float calculateTotalSpeed(){
			float totalSpeed = captainAtts.navigationSpeedBonus+shipAtts.sailMaxSpeed;
			// The crew ratio and the sail ratio each carry half the weight, so full crew and full
			// sails give the whole of navigationSpeedBonus + sailMaxSpeed.
			float percentageCrew = ((shipAtts.currentCrew/shipAtts.maxCrew)*100f)/2f;
			float percentageSail = ((shipAtts.sailcurDurability/shipAtts.sailmaxDurability)*100f)/2f;
			
			totalSpeed = ((percentageCrew+percentageSail)/100)*totalSpeed;
			return totalSpeed;
	}
	
	public float calculateTotalFireRange(){
			float totalRange = captainAtts.fireRangeBonus;
			
			return totalRange;
	}
	
	// Damage Hull Handlers
	// This belongs to the cannon
	public void applyHullDamage(float dmg){
				// This field is the running hull value; at 0 or below the ship sinks.
				shipAtts.shipmaxDurability -= dmg;
				if(shipAtts.shipmaxDurability <=0){
					sinkShip();
				}
	}
	
	public void applySailDamage(float dmg){
				// Sail hits are refused once speed is under 2 or sail durability is under 2;
				// otherwise the full dmg is subtracted.
				if(shipMovementSpeed < 2){
					Debug.Log(gameObject.name+" SAILS cannot receive anymore damage "); // DONT CHANGE THIS
					return;
				}
				
				if(shipAtts.sailcurDurability <2){
					Debug.Log(gameObject.name+" SAILS cannot receive anymore damage "); // DONT CHANGE THIS
					return;
				}
				
				shipAtts.sailcurDurability -= dmg;
				
	}
	
	public void applyCrewDamage(float dmg){
		// dmg is a percent chance: Random.Range(0,100) yields 0 to 99 and number <= dmg costs one
		// crew, so dmg 10 succeeds on 11 of 100 values.
		int number = Random.Range(0,100);
		if(number <= dmg){
			shipAtts.currentCrew--;
			
			if(PlayerControl){
				// rebalance the player speed
				PlayerControl.shipMaxSpeed = calculateTotalSpeed();
				// Speed is lowered only when the player is at or above the new maximum; slower
				// ships keep their current speed.
				if(PlayerControl.shipSpeed >= PlayerControl.shipMaxSpeed){
					PlayerControl.shipSpeed = calculateTotalSpeed();
					shipMovementSpeed = calculateTotalSpeed();
				}
			}
		}
	}
	
	public void sinkShip(){
			// Every child collider stops colliding with the sea collider.
			Collider[] colliders = this.GetComponentsInChildren<Collider>();
			foreach (Collider childCollider in colliders)
			{
				Physics.IgnoreCollision(childCollider,theSea);
			}
			
			// Only MonoBehaviours on this GameObject are disabled and their invokes cancelled, this
			// one included; children keep theirs. The circling goes on with no speed, so the ship
			// only falls.
			MonoBehaviour[] scripts= this.GetComponents<MonoBehaviour>();
			
			foreach (MonoBehaviour script in scripts){
			     script.enabled = false;
			     script.CancelInvoke();
			}
			shipMovementSpeed = 0;
	}
	
	
}
