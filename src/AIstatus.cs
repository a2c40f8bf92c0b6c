using UnityEngine;

public class AIstatus : MonoBehaviour
{

    shipManager ShipManager;
	private bool openAIStatus = false;
    
	void OnGUI(){
		openAIStatus = GUI.Toggle (new Rect (201, 0, 100, 30), openAIStatus, "Enemy Status");
		if (openAIStatus == true) {
						ShowStats ();
				}
	}
    void Awake()
    {
        ShipManager = GetComponent<shipManager>();
    }


    public void ShowStats()
    {
        GUI.BeginGroup(new Rect(411, 30, 100, 100));
        GUI.Box (new Rect(0, 0, 100, 100), " Enemy Ship Stats");
        GUI.Label(new Rect(0, 20, 100, 20), "Crew: " + ShipManager.shipAtts.currentCrew + "/" + ShipManager.shipAtts.maxCrew);
        GUI.Label(new Rect(0, 40, 100, 20), "Ship: " + ShipManager.shipAtts.shipmaxDurability);
        GUI.Label(new Rect(0, 60, 100, 20), "Sail: " + ShipManager.shipAtts.sailcurDurability + "/" + ShipManager.shipAtts.sailmaxDurability);
		GUI.EndGroup();
    }
}
