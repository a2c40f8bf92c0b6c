/*
 * Holds the asteroid-blast count and damage taken, reached through ins, which looks up the scene's
 * StatWatcher whenever none is cached.
 */
using UnityEngine;

public class StatWatcher : MonoBehaviour {
    public int totalAsteroidBlasted;
    public float totalDamageTaken;

    static StatWatcher s_Instance = null;
    public static StatWatcher ins {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(StatWatcher)) as StatWatcher;
            }
            return s_Instance;
        }
    }
}
