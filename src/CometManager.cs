/*
 * Sends comets at the player's ship on the later levels (levels 6 to 10, one more each level, one
 * every cometDelay seconds) and the huge asteroid, the dwarf planet, on the asteroid belt (the fifth
 * level). Each appears cometDistance ahead of the ship, off to a side; Comet flies it at the ship.
 */
using UnityEngine;
using System.Collections;

public class CometManager : MonoBehaviour {
	public Transform Comet;
	public Transform HugeAsteroid;

	private float cometDelay = 20;
	private float cometDistance = 600;

	public void initialize(int levelID) {
		StopAllCoroutines();
		if (levelID == 4) {
			StartCoroutine(sendAtShip(HugeAsteroid, 1));
		} else if (levelID > 4) {
			StartCoroutine(sendAtShip(Comet, levelID - 3));
		}
	}

	IEnumerator sendAtShip(Transform prefab, int count) {
		for (int i = 0; i < count; i++) {
			yield return new WaitForSeconds(cometDelay);
			if (!GameManager.instance.playerParent) {
				yield break;
			}
			Transform ship = GameManager.instance.playerParent.transform;
			Instantiate(prefab, ship.position + ship.forward * cometDistance + new Vector3(Random.Range(-200f, 200f), Random.Range(-100f, 100f), 0), Quaternion.identity);
		}
	}
}
