using UnityEngine;
using System.Collections.Generic;

public class SceneBuilder : MonoBehaviour {
    public static Vector3 spawnPoint = Vector3.zero;
    public static List<Vector3> pathCollection = new List<Vector3>(0);
    public static bool loopedPath;

    //how far each level's route runs, past the reach of its asteriod groups
    private int[] routeLength = { 600, 800, 1200, 1100, 800, 1000, 1500, 1400, 1700, 800 };

    public void initialize(int levelID) {
        pathCollection = new List<Vector3>(0);
        for (int z = 100; z <= routeLength[levelID]; z += 100) {
            pathCollection.Add(spawnPoint + new Vector3(0, 0, z));
        }
    }
}
