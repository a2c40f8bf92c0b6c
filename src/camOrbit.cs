/*
 * Aims the MouseOrbit camera at the player parent and swaps to the first-person player on Left
 * Control. The cursor is freed while Q is held.
 */
using UnityEngine;

public class camOrbit : MonoBehaviour {

	MouseOrbit mo;
	
	void Start () {
		mo = GetComponent<MouseOrbit>();
	}
	void Update () {
		// Retargets on every frame that the target is missing.
		if(!mo.target)
		{
			mo.target = GameManager.instance.playerParent.transform;
		}
		if(Input.GetKeyDown(KeyCode.LeftControl))
		{
			GameManager.instance.FPSPlayer.SetActiveRecursively(true);
			
			// Deactivating this object also stops this Update from running.
			gameObject.SetActiveRecursively(false);
		}
		if(Input.GetKeyDown("q"))
		{
			Screen.lockCursor = false;
            Screen.showCursor = true;
		}
		else if(Input.GetKeyUp("q"))
        {
            Screen.lockCursor = true;
            Screen.showCursor = false;
        }
	}
}
