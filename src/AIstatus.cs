/*
 * Draws an "Enemy Status" toggle, and while it is on draws a fixed-position box with crew, ship
 * and sail values read each GUI pass from the shipManager on the same object.
 */
using UnityEngine;

public class AIstatus : MonoBehaviour
{

    shipManager enemyShip;
	private bool openAIStatus = false;
    
	void OnGUI(){
		openAIStatus = GUI.Toggle (new Rect (201, 0, 100, 30), openAIStatus, "Enemy Status");
		if (openAIStatus == true) {
						ShowStats ();
				}
	}
    void Awake()
    {
        // Fetched once here; ShowStats reads enemyShip.shipAtts without a check, so a shipManager
        // must sit on this object.
        enemyShip = GetComponent<shipManager>();
    }


    public void ShowStats()
    {
        GUI.BeginGroup(new Rect(411, 30, 100, 100));
        GUI.Box (new Rect(0, 0, 100, 100), " Enemy Ship Stats");
        GUI.Label(new Rect(0, 20, 100, 20), "Crew: " + enemyShip.shipAtts.currentCrew + "/" + enemyShip.shipAtts.maxCrew);
        // The ship line shows only the maximum durability, with no current value beside it.
        GUI.Label(new Rect(0, 40, 100, 20), "Ship: " + enemyShip.shipAtts.shipmaxDurability);
        GUI.Label(new Rect(0, 60, 100, 20), "Sail: " + enemyShip.shipAtts.sailcurDurability + "/" + enemyShip.shipAtts.sailmaxDurability);
		GUI.EndGroup();
    }
}
