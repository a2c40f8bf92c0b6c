/*
 * A comet, or the huge asteroid, on its root object: it turns toward the player's ship and flies at
 * it. The weapons damage it with mc_instantDamage, as they do MeteorChild; at no life left it explodes
 * and pays its SpaceRocks. Touching the Player or Equipment it crashes into the ship and damages it.
 */
using UnityEngine;

public class Comet : MonoBehaviour {
	public GameObject explosion;
	public float life = 100;
	public float damage = 20;
	public float speed = 20;
	public float spacerocks = 300;

	private bool isGone = false;

	void Update () {
		transform.LookAt(GameManager.instance.playerParent.transform);
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player" || other.tag == "Equipment") {
			blowUp(true);
		}
	}

	public void mc_instantDamage(float damage) {
		life -= damage;
		if (life <= 0) {
			blowUp(false);
		}
	}

	private void blowUp(bool crashed) {
		if (!isGone) {
			isGone = true;
			Instantiate(explosion, transform.position, Quaternion.identity);
			if (crashed) {
				PlayerManager.instance.pm_takeDamage(damage);
				StatWatcher.ins.totalDamageTaken += damage;
			} else {
				PlayerManager.instance.pm_addSpaceRock(spacerocks);
				StatWatcher.ins.totalAsteroidBlasted += 1;
			}
			Destroy(gameObject);
		}
	}
}
