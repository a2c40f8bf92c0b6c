/*
 * Periodically checks a sphere around this object for colliders on MeteorLayer. While the display
 * is on, it stores clones named as comets or huge asteroids as positions relative to the player,
 * plays the audio and blinks GUI text 7. TurnOnOff switches Scan between a fast repeat at scanRate
 * and an idle repeat at five times that interval. OnGUI draws the stored positions as a radar box.
 * The level is kept in the object's name as type_level_id, and setLevel derives the scan radius
 * and rate from it.
 */
using UnityEngine;

public class CometDetector : MonoBehaviour {
	/// <summary>
	/// setLevel computes scanRadius = initScanRadius + level * incScanRadius and scanRate =
	/// initScanRate - level * incScanRate, so level 1 gives 700 and 1.9, and level 3 gives 1100 and
	/// 1.7.
	/// </summary>
	private float incScanRadius = 200f;
	private float incScanRate = 0.1f;
	private float initScanRadius = 500f;
	private float initScanRate = 2f;
		
	private float scanRadius;
	private float scanRate;
	/// <summary>
	/// Positions from the last Scan made while on, in the player's local space; an empty array
	/// makes OnGUI show the scanning text instead of blips.
	/// </summary>
	private Vector3[] targets = new Vector3[0];
	/// <summary>
	/// World units per radar unit, set to scanRadius / 400 only when the display turns on.
	/// </summary>
	private float scale;
	private bool isScanning;
	private bool isOn;
	public LayerMask MeteorLayer;
	private int level = 1;
	
	void Start() {
		if (!GameManager.instance.isInBuildMode) {
			// Outside build mode, scanning starts at the idle interval of five times scanRate.
			InvokeRepeating("Scan", 0.5f, scanRate * 5f);
		}
	}
	
	void OnGUI() {
		if (isOn) {
			GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 225, 350, 20), "Comet Detector: Scan Range is " + scanRadius.ToString("F1") + " Scan Rate is " + scanRate.ToString("F1"));
			if (targets.Length > 0) {
				GUI.BeginGroup(new Rect (Screen.width/2 - 200, Screen.height/2 - 200, 400, 400), string.Empty, "box");
				if (!isScanning) { 
					for (int i = 0; i < targets.Length; i++) {
						// Local x maps to horizontal and local z to vertical, flipped because GUI
						// y grows downward. With scale = scanRadius / 400, a target at x =
						// scanRadius lands at 400 / 2 + 200 = 400, the box's right edge, and the
						// player sits at the centre 200, 200.
						GUI.Label(new Rect(targets[i].x / scale / 2f + 200f, 200f - targets[i].z / scale / 2f, 20, 20), "o");
	    			}	
				}
				GUI.EndGroup();
				// Marks the player at the screen centre, which is also the centre of the 400 by
				// 400 box.
				GUI.Label(new Rect(Screen.width / 2, Screen.height/2, 20, 20), "/^\\");
			} else {
				GUI.BeginGroup(new Rect (Screen.width/2 - 200, Screen.height/2 - 200, 400, 400), string.Empty, "box");
				GUI.EndGroup();
				GUI.Label(new Rect(Screen.width / 2 - 75, Screen.height/2, 150, 20), "Scanning. . .");
			}
			
			if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height/2 + 215, 55, 20), "Close")) {
				isOn = false;
				// CancelInvoke comes first so the fast and idle Scan repeats never run side by
				// side.
				CancelInvoke();
				InvokeRepeating("Scan", 0.5f, scanRate * 5f);
			}
		}	
	}
	
	void Scan() {
		isScanning = true;
		
		var cols = Physics.OverlapSphere(transform.position, scanRadius, MeteorLayer);
        if (cols.Length > 0) {
			// Only while the display is on are targets rebuilt and alerts raised; when it is off,
			// hits leave targets unchanged.
			if (isOn) {
				System.Collections.Generic.List<Vector3> blips = new System.Collections.Generic.List<Vector3>(0);
        		for (var i = 0; i < cols.Length; i++) {
					// Matching is by exact clone name, so an object of those types that has been
					// renamed is not reported.
					if (cols[i].gameObject.name == "Comet(Clone)" || cols[i].gameObject.name == "HugeAsteroid(Clone)") {
						GUIManager.instance.showGUIText(2, false);
						if (!audio.isPlaying) {
							audio.Play();
						}
						if (!GUIManager.instance.isBlinking(7)) {
							GUIManager.instance.blinkText(7, 1, 10f, 0.1f);
						}
						// InverseTransformPoint puts the blip in the player's frame, so the radar
						// turns with the player.
						blips.Add(GameManager.instance.FPSPlayer.transform.InverseTransformPoint(cols[i].gameObject.transform.position));
					}
				}
				targets = blips.ToArray();
			}
        } else {
			// With no hits, the radar and the blinking text 7 are cleared whether the display is
			// on or off.
			if (targets.Length > 0) {
				targets = new Vector3[0];
			}
			if (GUIManager.instance.isBlinking(7)) {
				GUIManager.instance.stopBlinking(7);
				GUIManager.instance.showGUIText(7, false);
			}
			GUIManager.instance.showGUIText(7, false);
		}
		isScanning = false;
	}
	
	public void TurnOnOff() {
		if (!isOn) {
			// Scale is fixed here, so a level change while on only affects the radar's layout
			// after it is toggled again.
			scale = scanRadius / 400f;
			CancelInvoke();
			InvokeRepeating("Scan", 0.5f, scanRate); 
			isOn = true;
		} else {
			isOn = false;
			CancelInvoke();
			InvokeRepeating("Scan", 0.5f, scanRate * 5f);
		}
	}
	
	/// <summary>
	/// Reads the level from the second underscore part, so "CometDetector_3_0" gives level 3. The
	/// name is then rebuilt as type_level_id with the id defaulting to "0". A name with no
	/// underscore keeps the current level, and a non-numeric second part makes int.Parse throw.
	/// </summary>
	public void setLevelFromName() {
		string[] splitArray = name.Split('_');
		string tmpType = string.Empty;
		if (splitArray.Length > 1) {
			tmpType = splitArray[0];
			level = int.Parse(splitArray[1]);
			setLevel(level);
		} else {
			tmpType = name;
		}
		name = tmpType + "_" + level + "_" + (splitArray.Length > 2 ? splitArray[2] : "0");
		gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Writes the current level into the name, keeping the type and the third part.
	/// </summary>
	public void setLevelToName() {
		string[] splitArray = name.Split('_');
		string tmpType = string.Empty;
		if (splitArray.Length > 1) {
			tmpType = splitArray[0];
		} else {
			tmpType = name;
		}
		name = tmpType + "_" + level + "_" + (splitArray.Length > 2 ? splitArray[2] : "0");
	}

	public void setLevel(int curLevel) {
		level = curLevel;
		setLevelToName();
		gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);
		// Radius and rate are recomputed from the bases each time, so setting a level twice gives
		// the same values.
		scanRadius = initScanRadius + (level * incScanRadius);
		scanRate = initScanRate - (level * incScanRate);
	}

	public void addLevel() {
		level++;
		setLevel(level);
		gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);
	}

	public int getLevel() {
		return level;
	}
}
