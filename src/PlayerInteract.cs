/*
 * Handles first-person input aimed at the screen center. On level 2, R raycasts and asks the hit
 * object's hierarchy to toggle an upgrade. On other levels, E toggles equipment within 1 unit on
 * EquipmentLayer, Left Control swaps between the orbit camera and the FPS player, and holding Q
 * frees the cursor. Falling below y -20 moves the FPS player to the HyperSleep object under
 * /Player/Cannon Group 0.
 */
using UnityEngine;

public class PlayerInteract : MonoBehaviour {
	
	public LayerMask EquipmentLayer;
	public GameObject camOrbit;
	private int lvl = 0;
	
	Vector3 camCenter = Vector3.zero;
	
	void OnLevelWasLoaded(int level) {
		// lvl starts at 0 and changes only when a level load is reported here.
		this.lvl = level;
		Debug.Log("LEVEL LOADED " + this.lvl);
	}	
	
	void Start () {
		// Both rays below pass through this point, the screen center as measured at Start.
		camCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Screen.lockCursor = true;
		Screen.showCursor = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(lvl == 2){
			//UPGRADE
	        if(Input.GetKeyDown("r")){
	            RaycastHit hit = new RaycastHit();
	            Ray targeting = Camera.main.ScreenPointToRay(camCenter);
	            if(Physics.Raycast(targeting, out hit)){
					hit.collider.gameObject.SendMessageUpwards("TurnOnOffUpgradable",SendMessageOptions.DontRequireReceiver);
	            }
	        }
		}else{
	
		// Get the camera Orbit 
		if(!camOrbit){
			// GameObject.Find cannot see inactive objects, so the cached reference is what lets
			// Left Control reactivate the orbit camera later.
			camOrbit = GameObject.Find("/FPSOrbit");
			camOrbit.SetActiveRecursively(false);
		}
		
		// Sound Emitters
        if(Input.GetKeyDown("e")){
            RaycastHit hit = new RaycastHit();
            Ray targeting = Camera.main.ScreenPointToRay(camCenter);
            // A max distance of 1 means only equipment right in front of the player responds.
            if(Physics.Raycast(targeting, out hit,1,EquipmentLayer)){
				hit.collider.gameObject.SendMessage("TurnOnOff",SendMessageOptions.DontRequireReceiver);
            }
        }

		// Change Player mode 1st person mode to orbit shooter.
	    // Change CAM
	    if(Input.GetKeyDown(KeyCode.LeftControl)){
	        // After each press exactly one of the orbit camera and the FPS player is active.
	        if(camOrbit.active){
	            camOrbit.SetActiveRecursively(false);
				GameManager.instance.FPSPlayer.SetActiveRecursively(true);
			}else{
				GameManager.instance.FPSPlayer.SetActiveRecursively(false);
	            camOrbit.SetActiveRecursively(true);
	        }
	    }	


        if(Input.GetKeyDown("q")){
            Screen.lockCursor = false;
            Screen.showCursor = true;
        }else if(Input.GetKeyUp("q")){
            Screen.lockCursor = true;
            Screen.showCursor = false;
        }
		
		Vector3 colCheck = this.transform.position;
			if(colCheck.y < -20){
				Vector3 newPos = GameObject.Find("/Player/Cannon Group 0").GetComponentInChildren<HyperSleep>().gameObject.transform.position;
				GameManager.instance.FPSPlayer.transform.position = newPos;
			}
		}

	}
}
