/*
 * One group of asteroids: lays its lane of LaneCube nodes under the group's transform and spawns
 * asteroids onto it. setup's arguments, in order: the smallest and largest scale of an asteroid; the
 * seconds between two spawns; the most asteroids of this group alive at once; the group's id (its lane
 * in MeteorManager.universalAsteriodLane and its count in AsteriodGroupSpawnCount); the distance an
 * asteroid travels every travelRate seconds (its speed is distance / travelRate); the constant range
 * and the random range that, added up, put each asteroid that far from the lane's start; whether the
 * lane loops; whether the scale picked for the first asteroid holds for all the others; the group's
 * transform, parent of the lane; the MeteorManager that holds the LaneCube and Asteriods prefabs.
 * setup2's four numbers are cumulative odds over 0-100 of a normal, living cell, upgrade and death
 * asteroid (MeteorChild's types); a 0 skips that type.
 * Lanes: a straight leg between two points; a helix around a center (radius, nodes per turn, spacing
 * along z, length along z); a circle around a center (radius, a node every n degrees), or reversed.
 * spawnHere spawns at that point instead of the lane's start. increaseScaleOvertime(s) grows the
 * scale of new asteroids from the smallest to the largest over s seconds. A spawn stopper ends the
 * spawning once the player's ship passes that point's z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AsteriodGroup : MonoBehaviour {
	private float minScale;
	private float maxScale;
	private float spawnDelay;
	private int maxParts;
	private int id;
	private float speed;
	private float rangeMod;
	private float rangeProb;
	private bool looped;
	private bool lockFirstScale;
	private Transform laneParent;
	private MeteorManager meteorManager;

	private int[] typeOdds = new int[3];
	private List<Transform> lane = new List<Transform>(0);
	private bool hasSpawnPoint = false;
	private Vector3 spawnPoint;
	private bool hasStopper = false;
	private float stopperZ;
	private float scaleTime = 0;
	private float firstScale = 0;

	//life and damage per unit of scale, MeteorChild scales them
	private float avgLife = 10;
	private float avgDamage = 2;

	public void setup(float scaleFirst, float scaleLast, float spawnRate, int numParts, int idNum, float distToTravel, float travelRate, float rMod, float rProb, bool pathLoop, bool lockFirst, Transform tempTrans, MeteorManager tempMeteorManager) {
		minScale = scaleFirst;
		maxScale = scaleLast;
		spawnDelay = spawnRate;
		maxParts = numParts;
		id = idNum;
		speed = distToTravel / travelRate;
		rangeMod = rMod;
		rangeProb = rProb;
		looped = pathLoop;
		lockFirstScale = lockFirst;
		laneParent = tempTrans;
		meteorManager = tempMeteorManager;
	}

	public void setup2(int normal, int livingCell, int upgrade, int death) {
		typeOdds = new int[] { normal, livingCell, upgrade };
	}

	//--------------------------------
	// Lanes
	//--------------------------------
	void addNode(Vector3 point) {
		Transform node = Instantiate(meteorManager.LaneCube, point, Quaternion.identity) as Transform;
		node.parent = laneParent;
		lane.Add(node);
	}

	public void ag_pathStraight2(Vector3 from, Vector3 to) {
		addNode(from);
		addNode(to);
	}

	public void ag_pathHelix(Vector3 center, float size, int cubesInHelix, float spacing, float travelDist) {
		for (int i = 0; i * spacing <= Mathf.Abs(travelDist); i++) {
			float angle = i * 2 * Mathf.PI / cubesInHelix;
			addNode(center + new Vector3(Mathf.Cos(angle) * size, Mathf.Sin(angle) * size, Mathf.Sign(travelDist) * i * spacing));
		}
	}

	public void ag_pathCircle(Vector3 center, float r, float n) {
		for (float a = 0; a < 360; a += n) {
			addNode(center + new Vector3(Mathf.Cos(a * Mathf.Deg2Rad) * r, 0, Mathf.Sin(a * Mathf.Deg2Rad) * r));
		}
	}

	public void ag_pathCircleReversed(Vector3 center, float r, float n) {
		for (float a = 0; a < 360; a += n) {
			addNode(center + new Vector3(Mathf.Cos(a * Mathf.Deg2Rad) * r, 0, -Mathf.Sin(a * Mathf.Deg2Rad) * r));
		}
	}

	public Transform[] retrievePath() {
		return lane.ToArray();
	}

	public void makePathLooped() {
		looped = true;
	}

	public void spawnHere(Vector3 point) {
		hasSpawnPoint = true;
		spawnPoint = point;
	}

	public void spawnStopper(Vector3 point) {
		hasStopper = true;
		stopperZ = point.z;
	}

	public void increaseScaleOvertime(float seconds) {
		scaleTime = seconds;
	}

	//--------------------------------
	// Spawning
	//--------------------------------
	public void startSpawning() {
		StartCoroutine(spawning(0));
	}

	public void delaySpawn(float seconds) {
		StartCoroutine(spawning(seconds));
	}

	IEnumerator spawning(float delay) {
		yield return new WaitForSeconds(delay);
		float spawnStart = Time.time;
		while (!hasStopper || GameManager.instance.playerParent.transform.position.z < stopperZ) {
			if (MeteorManager.AsteriodGroupSpawnCount[id] < maxParts) {
				spawnAsteriod(Time.time - spawnStart);
			}
			yield return new WaitForSeconds(spawnDelay);
		}
	}

	void spawnAsteriod(float elapsed) {
		if (!lockFirstScale || firstScale == 0) {
			firstScale = Random.Range(minScale, maxScale);
		}
		float scale = scaleTime > 0 ? Mathf.Lerp(minScale, maxScale, elapsed / scaleTime) : firstScale;
		Vector3 start = (hasSpawnPoint ? spawnPoint : lane[0].position) + Random.onUnitSphere * (rangeMod + Random.Range(0, rangeProb));

		Transform asteriod = Instantiate(meteorManager.Asteriods[Random.Range(0, meteorManager.Asteriods.Length)], start, Quaternion.identity) as Transform;
		asteriod.localScale = Vector3.one * scale;
		MeteorManager.AsteriodGroupSpawnCount[id] += 1;
		asteriod.GetComponent<MeteorParent>().mp_start(id, speed, looped);

		MeteorChild mc = asteriod.GetComponentInChildren<MeteorChild>();
		mc.mc_setup(avgLife, avgDamage, id, asteriodType());
		mc.mc_randomRotate();
	}

	int asteriodType() {
		int roll = Random.Range(0, 100);
		for (int i = 0; i < typeOdds.Length; i++) {
			if (roll < typeOdds[i]) {
				return i;
			}
		}
		return 3;
	}
}
