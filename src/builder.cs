/*
 * Runs the ship-editing scene. On start it lays the saved equipment into the cannon group and has
 * each piece set its level, then restore and register its integration. While isIntegrating, a left
 * click on an aiIntegratable unit sends Disintegrate to Integrator if Integrator owns that unit,
 * otherwise Integrate2. Holding q frees and shows the cursor. Save and Exit stores the equipment
 * and player data, then loads scene 0.
 */
using UnityEngine;

public class builder : MonoBehaviour {
    public bool isIntegrating;
    public GameObject Integrator;

    private ShipBuilder shipBuilder;
    private GameObject cannonGroup;

    void Start() {
        shipBuilder = FindObjectOfType(typeof(ShipBuilder)) as ShipBuilder;
        // The root object xCannons with an active child cannonGroup-0 must exist, or the next line
        // throws.
        cannonGroup = GameObject.Find("/xCannons/cannonGroup-0");
        shipBuilder.sb_layEquipment(cannonGroup.transform, PlayerManager.instance.pm_username);
        foreach (Transform child in cannonGroup.transform) {
            child.gameObject.SendMessage("setLevelFromName", SendMessageOptions.DontRequireReceiver);
            child.gameObject.SendMessage("builder_initiateMyExistingIntegration", SendMessageOptions.DontRequireReceiver);
            child.gameObject.SendMessage("builder_registerMyIntegration", SendMessageOptions.DontRequireReceiver);
        }
    }

    void Update() {
        if (isIntegrating && Input.GetMouseButtonDown(0)) {
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
                aiIntegratable unit = hit.collider.gameObject.GetComponent<aiIntegratable>();
                if (unit && unit.AiGetOwner() == Integrator) {
                    Integrator.SendMessage("Disintegrate", unit);
                } else if (unit) {
                    Integrator.SendMessage("Integrate2", unit);
                }
            }
        }
        if (Input.GetKeyDown("q")) {
            Screen.lockCursor = false;
            Screen.showCursor = true;
        } else if (Input.GetKeyUp("q")) {
            Screen.lockCursor = true;
            Screen.showCursor = false;
        }
    }

    void OnGUI() {
        if (GUI.Button(new Rect(Screen.width - 160, Screen.height - 40, 150, 30), "Save and Exit")) {
            shipBuilder.sb_saveEquipment(cannonGroup.transform, PlayerManager.instance.pm_username);
            PlayerManager.instance.pm_saveData();
            Application.LoadLevel(0);
        }
    }
}
