/*
 * Holds the ten numbered on-screen texts and shows, hides, rewrites or blinks them by id. Callers
 * reach it through instance, which finds the scene's GUIManager or else adds one to _MainMain.
 * blinkText, blink and stopBlinking share blinking[id], so a stop ends a blink early and its end
 * state is never applied.
 */
using UnityEngine;
using System.Collections;

public class GUIManager : MonoBehaviour {
    //0 HP, 1 SpaceRocks, 2 Press E, 3 Asteroid Blaster help, 4 UpgradePoints, 5 messages,
    //6 upgrade hint, 7 comet warning, 8 mounted help, 9 ship speed
    public GUIText[] guiTexts;

    private bool[] blinking = new bool[10];

    public static GUIManager g_Instance = null;
    public static GUIManager instance {
        get {
            if (g_Instance == null) {
                g_Instance = FindObjectOfType(typeof(GUIManager)) as GUIManager;
            }
            if (g_Instance == null) {
                GameObject obj = GameObject.Find("/_MainMain");
                g_Instance = obj.AddComponent(typeof(GUIManager)) as GUIManager;
            }
            return g_Instance;
        }
    }

    public void showGUIText(int id, bool show) {
        guiTexts[id].enabled = show;
    }

    public void updateGUIText(int id, string text) {
        guiTexts[id].text = text;
    }

    /// <summary>
    /// A coroutine the caller must start: after delay it shows the message on text 5, then five
    /// seconds later hides it only if no newer message has replaced it.
    /// </summary>
    public IEnumerator showError(string message, float delay) {
        yield return new WaitForSeconds(delay);
        updateGUIText(5, message);
        showGUIText(5, true);
        yield return new WaitForSeconds(5);
        if (guiTexts[5].text == message) {
            showGUIText(5, false);
        }
    }

    public void blinkText(int id, int endState, float duration, float interval) {
        blinking[id] = true;
        StartCoroutine(blink(id, endState, Time.time + duration, interval));
    }

    /// <summary>
    /// With duration 2 and interval 0.5 the text flips about four times, then is set on if endState
    /// is 1 and off otherwise; after stopBlinking it stays as the last flip left it.
    /// </summary>
    IEnumerator blink(int id, int endState, float endTime, float interval) {
        while (blinking[id] && Time.time < endTime) {
            showGUIText(id, !guiTexts[id].enabled);
            yield return new WaitForSeconds(interval);
        }
        if (blinking[id]) {
            blinking[id] = false;
            showGUIText(id, endState == 1);
        }
    }

    public bool isBlinking(int id) {
        return blinking[id];
    }

    public void stopBlinking(int id) {
        blinking[id] = false;
    }
}
