/*
 * On start, marks the selected level as being played, then starts GameManager's coroutine for it.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
        PlayerManager.instance.pm_currentLevelPlaying = GameManager.instance.levelSelected;
        StartCoroutine(GameManager.instance.beginLevel(GameManager.instance.levelSelected));
	}
}
