/*
 * Keeps the player's level cap, SpaceRocks, upgrade points and life. The first three are saved to
 * PlayerPrefs under keys that begin with the username. Life, rocks and points are copied into GUI
 * texts 0, 1 and 4 whenever rocks, points or life are added or life is lost. Life at or below 0
 * ends the mission, which saves and loads scene 0.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {
    public string pm_username;
    public int pm_currentLevelPlaying;
    public int pm_levelCap = 1;
    public int pm_upgradePoints;
    public float pm_spaceRocks;
    public float pm_shipSpeed;
    public float pm_maxLife = 100;
    public float pm_life = 100;

    public static PlayerManager p_Instance = null;
    public static PlayerManager instance {
        get {
            if (p_Instance == null) {
                p_Instance = FindObjectOfType(typeof(PlayerManager)) as PlayerManager;
            }
            if (p_Instance == null) {
                GameObject obj = GameObject.Find("/_MainMain");
                p_Instance = obj.AddComponent(typeof(PlayerManager)) as PlayerManager;
            }
            return p_Instance;
        }
    }

    /// <summary>
    /// Scene 1 is the mission scene, so each mission begins at full life with the texts refreshed.
    /// </summary>
    void OnLevelWasLoaded(int level) {
        if (level == 1) {
            pm_life = pm_maxLife;
            pm_showStats();
        }
    }

    /// <summary>
    /// This reads under the name passed in, with defaults of cap 1 and 0 rocks and points, but
    /// pm_saveData writes under pm_username, so that field must hold the same name.
    /// </summary>
    public void pm_loadData(string name) {
        pm_levelCap = PlayerPrefs.GetInt(name + "_levelCap", 1);
        pm_spaceRocks = PlayerPrefs.GetFloat(name + "_spaceRocks", 0);
        pm_upgradePoints = PlayerPrefs.GetInt(name + "_upgradePoints", 0);
    }

    public void pm_saveData() {
        PlayerPrefs.SetInt(pm_username + "_levelCap", pm_levelCap);
        PlayerPrefs.SetFloat(pm_username + "_spaceRocks", pm_spaceRocks);
        PlayerPrefs.SetInt(pm_username + "_upgradePoints", pm_upgradePoints);
    }

    public int pm_getBlockCount() {
        return GetComponent<ShipBuilder>().sb_getBlockCount(pm_username);
    }

    public void pm_addSpaceRock(float rocks) {
        pm_spaceRocks += rocks;
        pm_showStats();
    }

    public void pm_addUpgradePoints() {
        pm_upgradePoints++;
        pm_showStats();
    }

    public void pm_deductUpgradePoints(int points) {
        pm_upgradePoints -= points;
    }

    public void pm_addLife(float life) {
        // Life is capped at the maximum: 90 plus 20 with a maximum of 100 gives 100.
        pm_life = Mathf.Min(pm_life + life, pm_maxLife);
        pm_showStats();
    }

    public void pm_takeDamage(float damage) {
        pm_life -= damage;
        pm_showStats();
        if (pm_life <= 0) {
            pm_endMission(false);
        }
    }

    //A won mission opens the level after the one played
    public void pm_endMission(bool won) {
        if (won) {
            // Playing 2 with a cap of 3 raises the cap to 4; a cap of 6 stays 6.
            pm_levelCap = Mathf.Max(pm_levelCap, pm_currentLevelPlaying + 2);
        }
        pm_saveData();
        Application.LoadLevel(0);
    }

    void pm_showStats() {
        GUIManager.instance.updateGUIText(0, "HP: " + pm_life.ToString("F0"));
        GUIManager.instance.updateGUIText(1, "SpaceRocks: " + pm_spaceRocks.ToString("F0"));
        GUIManager.instance.updateGUIText(4, "UpgradePoints: " + pm_upgradePoints);
    }
}
