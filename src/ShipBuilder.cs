/*
 * Builds the player's ship from two semicolon-separated lists kept in PlayerPrefs under the
 * username: hull blocks as "x,y,z" and equipment as "name,x,y,z". When nothing is stored, the
 * starter strings are used instead. buildShipPlayerPref places the blocks, lays the equipment into
 * a new "Cannon Group 0" child, and tells each piece to set its level from its name and restore
 * its integration; only then does it move the parent to the spawn point. sb_saveEquipment writes
 * the same form that sb_layEquipment reads.
 */
using UnityEngine;
using System.Collections;

public class ShipBuilder : MonoBehaviour {
    public GameObject hullBlock;
    public GameObject[] equipments;

    //starter ship: the pod, an Asteroid Blaster in front of it integrated into a ScanTron behind it, a Booster, hull blocks
    //each piece is "Type_level_integrationID,x,y,z", each block "x,y,z"
    const string starterEquipment = "HyperSleep_1_0,0,0,0;MeteorBlaster_1_3,0,0.5,1;ScanTron_1_3,0,0.5,-1;Booster_1_0,0,0,-2";
    const string starterBlocks = "0,-1,-2;0,-1,-1;0,-1,0;0,-1,1;0,-1,2";

    public IEnumerator buildShipPlayerPref(GameObject playerParent, Vector3 spawnPoint, string username) {
        foreach (string block in PlayerPrefs.GetString(username + "_blocks", starterBlocks).Split(';')) {
            GameObject blockGO = (GameObject)Instantiate(hullBlock, sb_vector(block.Split(','), 0), Quaternion.identity);
            blockGO.transform.parent = playerParent.transform;
        }
        GameObject cannonGroup = new GameObject("Cannon Group 0");
        cannonGroup.transform.parent = playerParent.transform;
        sb_layEquipment(cannonGroup.transform, username);
        foreach (Transform child in cannonGroup.transform) {
            child.gameObject.SendMessage("setLevelFromName", SendMessageOptions.DontRequireReceiver);
            child.gameObject.SendMessage("shipBuilder_initiateMyExistingIntegration", SendMessageOptions.DontRequireReceiver);
        }
        playerParent.transform.position = spawnPoint;
        yield return null;
    }

    public void sb_layEquipment(Transform cannonGroup, string username) {
        foreach (string piece in PlayerPrefs.GetString(username + "_ship", starterEquipment).Split(';')) {
            string[] data = piece.Split(',');
            foreach (GameObject prefab in equipments) {
                // Only the part of the name before the first underscore picks the prefab, so
                // "ScanTron_1_3" uses the prefab named ScanTron; a piece that matches no prefab
                // creates nothing.
                if (prefab.name == data[0].Split('_')[0]) {
                    GameObject equipment = (GameObject)Instantiate(prefab, cannonGroup.position + sb_vector(data, 1), Quaternion.identity);
                    // The full "Type_level_integrationID" name is kept on the instance because
                    // sb_saveEquipment writes child names back exactly as they are.
                    equipment.name = data[0];
                    equipment.transform.parent = cannonGroup;
                }
            }
        }
    }

    public void sb_saveEquipment(Transform cannonGroup, string username) {
        string data = string.Empty;
        foreach (Transform child in cannonGroup) {
            Vector3 pos = child.localPosition;
            data += (data.Length > 0 ? ";" : "") + child.name + "," + pos.x + "," + pos.y + "," + pos.z;
        }
        PlayerPrefs.SetString(username + "_ship", data);
    }

    public int sb_getBlockCount(string username) {
        // Counts the entries, so the starter ship gives 5.
        return PlayerPrefs.GetString(username + "_blocks", starterBlocks).Split(';').Length;
    }

    Vector3 sb_vector(string[] data, int i) {
        return new Vector3(float.Parse(data[i]), float.Parse(data[i + 1]), float.Parse(data[i + 2]));
    }
}
