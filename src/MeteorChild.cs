/*
 * A spinning asteroid piece that either explodes once shots drain its life or crashes when it
 * touches the player or equipment. mc_setup must run first, while the object has a parent, because
 * it scales life, damage and the rock reward by the parent's x scale. Both outcomes spawn the
 * explosion, lower the group's spawn count in MeteorManager and destroy the whole root object.
 * Only an explosion pays out space rocks and the type-based bonuses.
 */
using UnityEngine;

public class MeteorChild : MonoBehaviour {

    public GameObject explosion;

    private float life;
    private float damage;
    private float spacerocks;
    private int myGroup = 0;
    private int asteriodType = 0; // 0 normal, 1 living cell, 2 upgrade, 3 death

    private bool aboutToExplode = false;
    private bool aboutToCrash = false;


	void Update () {
        transform.Rotate(Vector3.right * 90 * Time.deltaTime);
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.collider.tag == "Player" || other.collider.tag == "Equipment")
        {
            crash();
        }
    }

    private void explode()
    {
        // Both flags block a second outcome, so a piece that is shot and touched in the same frame
        // is counted and destroyed only once.
        if (aboutToExplode != true && aboutToCrash != true)
        {
            aboutToExplode = true;
            Instantiate(explosion,transform.position,Quaternion.identity);
            MeteorManager.AsteriodGroupSpawnCount[myGroup] -= 1;
            PlayerManager.instance.pm_addSpaceRock(spacerocks);

            if (asteriodType == 1)
            {
                PlayerManager.instance.pm_addLife(damage);

            } else if (asteriodType == 2)
            {
                PlayerManager.instance.pm_addUpgradePoints();
            }


            StatWatcher.ins.totalAsteroidBlasted += 1;
            if (transform.parent) { Destroy(transform.root.gameObject); } else { Destroy(gameObject); }

        }
    }

    private void crash()
    {
        if (aboutToCrash != true && aboutToExplode != true)
        {
            aboutToCrash = true;
            Instantiate(explosion,transform.position,Quaternion.identity);
            PlayerManager.instance.pm_takeDamage(damage);
            StatWatcher.ins.totalDamageTaken += damage;
            MeteorManager.AsteriodGroupSpawnCount[myGroup] -= 1;
            if (transform.parent) { Destroy(transform.root.gameObject); } else { Destroy(gameObject); }

        }
    }

    public void mc_setup(float avglife, float avgdmg, int group, int asType)
    {
        if (asType == 3)
        {
            // Type 3 triples life and damage and pays five times the scaled life in rocks; for
            // example, avglife 10 with parent scale 2 gives life 60 and 100 rocks.
            life = avglife * transform.parent.localScale.x * 3;
            damage = avgdmg * transform.parent.localScale.x * 3;
            spacerocks = avglife * transform.parent.localScale.x * 5;
        } else {
            spacerocks = avglife * transform.parent.localScale.x * 3;
            life = avglife * transform.parent.localScale.x;
            damage = avgdmg * transform.parent.localScale.x;
        }
        myGroup = group;
        asteriodType = asType;
        
    }

    public void mc_instantDamage(float damage)
    {
        life -= damage;

        // Extra damage does not carry over; any life at or below zero triggers the explosion.
        if (life <= 0)
        {
            explode();
        }

    }

    public void mc_randomRotate()
    {
        transform.rotation = Random.rotation;
    }
}
