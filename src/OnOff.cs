/*
 * Shows GUI text 2 while a Player-tagged collider is inside this trigger and hides it when it
 * leaves, except on the object named SelectionDisplay.
 */
using UnityEngine;

// On off script for screen
public class OnOff : MonoBehaviour
{
	void Start()
	{
	}

	void OnTriggerEnter( Collider other ) // this is for to display the "Press E to talk" stuff
	{
		// Only Shows Dialog when the player comes around the box collider
		if( other.tag == "Player" && this.gameObject.name != "SelectionDisplay" )
		{
			GUIManager.instance.showGUIText(2,true);
		}
	}


	void OnTriggerExit( Collider other ) // this is for to display the "Press E to talk" stuff
	{
		// hides dialog when leaving the box collider
		if( other.tag == "Player" && this.gameObject.name != "SelectionDisplay" )
		{
			// Exit mirrors enter, so with overlapping triggers, leaving either one hides the text.
			GUIManager.instance.showGUIText(2,false);
		}
	}
}
