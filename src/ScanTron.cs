/*
 * Links units that carry aiIntegratable to this object and, while it is switched on, searches a
 * growing sphere around itself, handing hits to uncontrolled units through AiEngage. Integration
 * ids are stored as the third underscore part of names and are shared with Directron; registration
 * picks a free id from 3 up, and the initiate methods re-link matching children of a cannon group.
 * The unit and line lists stay parallel through Integrate, Integrate2 and Disintegrate. TurnOnOff
 * repeats Activate every scanRate seconds, and requestTarget offers a one-off pick by height from
 * the full sphere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScanTron : MonoBehaviour {
	/// <summary>
	/// setLevel derives scanRadius = 200 + 75 * level and scanRate = 2 - 0.1 * level, so level 1
	/// gives 275 and 1.9.
	/// </summary>
	private float initScanRadius = 200f;
	private float initScanRate = 2f;
	private float incScanRadius = 75f;
	private float incScanRate = 0.1f;
	private float scanRadius = 200f;
	private float scanRate = 0.5f;
	/// <summary>
	/// Zero means not yet registered; ids 3 upward are assigned, and 2 is written into a unit's
	/// name when it is released.
	/// </summary>
	private int integrationID = 0;
	private bool isOn;
	private bool isScanning;

	public GameObject IntegrationLine;
	public LayerMask laymask;
	private int level = 1;

	/// <summary>
	/// units and unitsGO share indexes, as do IntegLines and IntegLinesGO.
	/// </summary>
	private List<aiIntegratable> units = new List<aiIntegratable>(0);
	private List<GameObject> unitsGO = new List<GameObject>(0);
	private List<LineRenderer> IntegLines = new List<LineRenderer>(0);
	private List<GameObject> IntegLinesGO = new List<GameObject>(0);

	public void builder_registerMyIntegration() {
		if (integrationID == 0) {
			GameObject cannonGroup = GameObject.Find("/xCannons/cannonGroup-0");
			List<int> usedIDs = new List<int>(0);
			foreach (Transform child in cannonGroup.transform) {
				string[] splitArray = child.gameObject.name.Split('_');
				// Counting Directron names as well means neither type can reuse the other's id.
				if ((splitArray.Length > 2) && (splitArray[0] == "ScanTron" || splitArray[0] == "Directron")) {
					usedIDs.Add(int.Parse(splitArray[2]));
				}
			}
			// Takes the smallest id from 3 not in use; with 3, 4 and 6 taken, the result is 5.
			int newID = 3;
			bool isFound = true;
			while (isFound) {
				if (usedIDs.Contains(newID)) {
					newID++;
				} else {
					isFound = false;
				}
			}
			integrationID = newID;
			string[] splitNameArray = gameObject.name.Split('_');
			// Requires at least two underscore parts in this object's name, or indexing
			// splitNameArray[1] throws.
			gameObject.name = splitNameArray[0] + "_" + splitNameArray[1] + "_" + newID; 
		}
	}

	public void builder_initiateMyExistingIntegration() {
		string[] splitNameArray = gameObject.name.Split('_');
		integrationID = int.Parse(splitNameArray[2]);
		GameObject cannonGroup = GameObject.Find("/xCannons/cannonGroup-0");
		foreach (Transform child in cannonGroup.transform) {
			string[] splitArray = child.gameObject.name.Split('_');
			// Matches any child whose third name part equals the id, parsing every such part with
			// int.Parse.
			if (splitArray.Length > 2 && int.Parse(splitArray[2]) == integrationID) {
				aiIntegratable unit = child.gameObject.GetComponent<aiIntegratable>();
				if (unit) {
					Integrate(unit, true);
				}
			}
		}
	}
	
	/// <summary>
	/// Looks under the player's cannon group and links without drawing lines.
	/// </summary>
	public void shipBuilder_initiateMyExistingIntegration() {
		string[] splitNameArray = gameObject.name.Split('_');
		integrationID = int.Parse(splitNameArray[2]);
		GameObject cannonGroup = GameObject.Find("/Player/Cannon Group 0");
		foreach (Transform child in cannonGroup.transform) {
			string[] splitArray = child.gameObject.name.Split('_');
			if (splitArray.Length > 2 && int.Parse(splitArray[2]) == integrationID) {
				aiIntegratable unit = child.gameObject.GetComponent<aiIntegratable>();
				if (unit) {
					Integrate(unit, false);
				}
			}
		}
	}

	public void Activate() {
		if (isOn) {
			// Starts a scan only if a unit is free to engage and no earlier scan coroutine is
			// still running.
			if (units.Count > 0 && CheckAvailability() && !isScanning) {
				isScanning = true;
				StartCoroutine(Scan());
			}
		}
	}
	
	public void Integrate(aiIntegratable unit, bool putLine) {
		// Units already taken are ignored, which stops two owners from sharing one unit.
		if (unit && !unit.AiIsTaken()) {
			unit.AiSetIsTaken(true);
			unit.AiSetOwner(gameObject);
			units.Add(unit);
			unitsGO.Add(unit.gameObject);
			if (putLine) {
				GameObject tmpLineGO = (GameObject)Instantiate(IntegrationLine, transform.position, Quaternion.identity);
				LineRenderer tmpIntegLine = tmpLineGO.GetComponent<LineRenderer>();
				tmpIntegLine.SetPosition (0, transform.position);
				tmpIntegLine.SetPosition (1, unit.gameObject.transform.position);
				tmpIntegLine.useWorldSpace = true;
				IntegLines.Add(tmpIntegLine);
				IntegLinesGO.Add(tmpLineGO);
			}

			string[] splitNameArray = unit.gameObject.name.Split('_');
			// Writing the id into the unit's name lets the initiate methods restore this link by
			// name.
			unit.gameObject.name = splitNameArray[0] + "_" + splitNameArray[1] + "_" + integrationID;
		}
	}
	
	/// <summary>
	/// Same as Integrate with a line always drawn.
	/// </summary>
	public void Integrate2(aiIntegratable unit) {
		if (unit && !unit.AiIsTaken()) {
			unit.AiSetIsTaken(true);
			unit.AiSetOwner(gameObject);
			units.Add(unit);
			unitsGO.Add(unit.gameObject);

			GameObject tmpLineGO = (GameObject)Instantiate(IntegrationLine, transform.position, Quaternion.identity);
			LineRenderer tmpIntegLine = tmpLineGO.GetComponent<LineRenderer>();
			tmpIntegLine.SetPosition (0, transform.position);
			tmpIntegLine.SetPosition (1, unit.gameObject.transform.position);	
			tmpIntegLine.useWorldSpace = true;
			IntegLines.Add(tmpIntegLine);
			IntegLinesGO.Add(tmpLineGO);
			
			string[] splitNameArray = unit.gameObject.name.Split('_');
			unit.gameObject.name = splitNameArray[0] + "_" + splitNameArray[1] + "_" + integrationID;
		}
	}
	
	/// <summary>
	/// Rebuilds the lines from unitsGO rather than removing one by index, keeping both line lists
	/// the same length as the unit list.
	/// </summary>
	void resetIntegrationLines() {
		for (int i = 0; i < IntegLines.Count; i++) {
			Destroy(IntegLines[i]);
			Destroy(IntegLinesGO[i]);
		}
		IntegLines.Clear();
		IntegLines.TrimExcess();
		IntegLinesGO.Clear();
		IntegLinesGO.TrimExcess();
		for (int i = 0; i < unitsGO.Count; i++) {
			GameObject tmpLineGO = (GameObject)Instantiate(IntegrationLine, transform.position, Quaternion.identity);
			LineRenderer tmpIntegLine = tmpLineGO.GetComponent<LineRenderer>();
			tmpIntegLine.SetPosition (0, transform.position);
			tmpIntegLine.SetPosition (1, unitsGO[i].transform.position);	
			tmpIntegLine.useWorldSpace = true;
			IntegLines.Add(tmpIntegLine);
			IntegLinesGO.Add(tmpLineGO);
		}
	}
	
	public void Disintegrate(aiIntegratable unit) {
		string[] splitNameArray = unit.gameObject.name.Split('_');
		// Id 2 lies outside the range that registration assigns, so the unit no longer matches
		// this object's id.
		unit.gameObject.name = splitNameArray[0] + "_" + splitNameArray[1] + "_" + 2;
		units.Remove(unit);
		unitsGO.Remove(unit.gameObject);
		units.TrimExcess();
		unitsGO.TrimExcess();
		resetIntegrationLines();
	}
	
	public void TurnOnOff() {
		if (!isOn) {
			animation.Play();
			isOn = true;
			// The first Activate call comes 0.1 seconds after switching on, then repeats every
			// scanRate seconds.
			InvokeRepeating("Activate", 0.1f, scanRate); 
		} else {
			animation.Stop();
			isOn = false;
			CancelInvoke();			
		}
	}
	
	public IEnumerator Scan() {
		// Up to five searches, one per frame, with the radius widening as tmpCount falls. At
		// scanRadius 275 the radii are 55, 68.75, 91.67, 137.5 and 275, so nearer colliders are
		// found first, and the first search with any hit ends the loop.
		float tmpCount = 5f;
		while (tmpCount > 0) {
			Collider[] cols = Physics.OverlapSphere(transform.position, scanRadius / tmpCount, laymask);
			if (cols.Length > 0) {
	        	int count = 0;
	        	// Uncontrolled units take hits in order; when the hits run out the last one is
	        	// shared, so four free units and two hits give 0, 1, 1, 1.
	        	for (int i = 0; i < units.Count; i++) {
	             	if (!units[i].AiIsControlled()) {
						units[i].AiEngage(cols[count].gameObject);
						if (count < cols.Length-1) {
							count++;	
						}
				    }
				}
				// Resetting the flag here, and after the loop, lets Activate start the next scan
				// whether or not anything was found.
				isScanning = false;
				yield break;
	        }
	        yield return null;
			tmpCount--;
		}
		isScanning = false;
	}
	
	/// <summary>
	/// True when any unit is not controlled; an empty list returns false.
	/// </summary>
	public bool CheckAvailability() {
		for (int i = 0; i < units.Count; i++) {
            if (!units[i].AiIsControlled()) {
                return true;
            }
		}
		return false;
	}
	
	/// <summary>
	/// Searches the full scanRadius and returns the first collider, in the order OverlapSphere
	/// gives, that lies on the far side of mbsY + 1 from y. When mbsY &lt; y it picks one below
	/// mbsY + 1, otherwise one above it, and it returns null if none qualifies.
	/// </summary>
	public Transform requestTarget(float y, float mbsY) {
        Collider[] cols = Physics.OverlapSphere(transform.position, scanRadius, laymask);
        if (cols.Length > 0) {
			if (mbsY < y) {
				for (int i = 0; i < cols.Length; i++) {
					if (cols[i].transform.position.y < mbsY + 1f) {
						return cols[i].transform;
					}
				}
			} else {
				for (int i = 0; i < cols.Length; i++) {
					if (cols[i].transform.position.y > mbsY + 1f) {
						return cols[i].transform;
					}
				}
			}
        }
		return null;
	}
	
	/// <summary>
	/// A name with at least two parts sets the level from the second part; otherwise the current
	/// level is kept and the whole name becomes the type. The name is then rewritten as
	/// type_level_id.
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
	
	/// <summary>
	/// Radius and rate are recomputed from the bases, so repeated calls with one level always give
	/// the same values.
	/// </summary>
	public void setLevel(int curLevel) {
		level = curLevel;
		setLevelToName();
		gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);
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
