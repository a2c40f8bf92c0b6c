/*
 * Automatic laser turret: outside build mode it calls fire on a fixed interval, and fire looks for
 * a meteor in front only while no beam from this turret exists. A found target gets a LaserBeam
 * instance parented to the tip, which deals the damage, while lookAt turns the tip toward the
 * target for as long as that beam lives. Range, interval and damage per second come from the
 * upgrade level kept in the object's name.
 */
using UnityEngine;
using System.Collections;

public class Lazer : MonoBehaviour {
	//-----------------------------------
	//		Public Variables
	//-----------------------------------
    public Transform superTip;
	public Transform tip;
	public Transform projectile;
    public LayerMask laymask;

    //-----------------------------------
	//		Private Variables
	//-----------------------------------
	private Transform laserbeam;
	private Transform target;

    //SCRIPTS -------------------------------------
    private float fireRate = 0.5f;
    private float firePower = 100;
    private float fireRange = 1000;

    private int level = 1;

    //init
    private float initFireRange = 350;
    private float initFireRate = 2.0f;
    private float initFirePower = 20;

    //inc
    private float incFireRange = 175;
    private float incFireRate = 0.15f;
    private float incFirePower = 10;

	//-----------------------------------
	//		Init Functs.
	//-----------------------------------
	void Start () {
        if (!GameManager.instance.isInBuildMode)
        {
            // InvokeRepeating fixes the interval now, so setLevel calls made after Start do not
            // change how often fire runs.
            InvokeRepeating("fire", 0.1f, fireRate);
        }
	}

	//-----------------------------------
	//		Functions
	//-----------------------------------
	public void fire () {
        // A destroyed beam compares equal to null in Unity, so the next call after a beam ends can
        // search again.
        if (!laserbeam) {
            RaycastHit hit = new RaycastHit();

            // The sphere cast has a 20 unit radius and starts 20 units along world z from the
            // turret, not along its forward.
            if (Physics.SphereCast(new Vector3 (transform.position.x,transform.position.y, transform.position.z+20), 20,transform.forward, out hit, fireRange,laymask)) {
                if (hit.collider.tag == "Meteor") {
                    target = hit.collider.gameObject.transform;
                    
                    // Targets under 20 units ahead are skipped, the same 20 unit limit LaserBeam
                    // uses to end a beam.
                    if(transform.InverseTransformPoint(target.position).z<=20) {
                        return;
                    }
                    else {
                        
                        laserbeam = Instantiate (projectile, transform.position, Quaternion.identity) as Transform;
                        StartCoroutine(lookAt());
                        // The beam must be parented before lb_engage runs, because LaserBeam
                        // measures the target in its parent's space.
                        laserbeam.parent = tip.transform;
                        laserbeam.GetComponent<LaserBeam>().lb_engage(target, superTip, firePower, hit.point);
                    }
                }
            }
        }
	}

    IEnumerator lookAt()
    {
        while (laserbeam)
        {
            tip.LookAt(target);
            yield return null;
        }
    }
    //-----------------------------------
    //		Lazer Mk2 Methods
    //-----------------------------------

    public void setLevelFromName()
    {
        string[] splitWords = gameObject.name.Split('_');

        string name = string.Empty;

        if (splitWords.Length > 1)
        {
            name = splitWords[0];
            level = int.Parse(splitWords[1]);
            setLevel(level);
        }
        else
        {
            name = gameObject.name;
        }

        gameObject.name = name + "_" + level + "_" + (splitWords.Length > 2 ? splitWords[2] : "0");
        gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);
    }

    public void setLevelToName()
    {
        string[] splitWords = gameObject.name.Split('_');

        string name = string.Empty;

        if (splitWords.Length > 1)
        {
            name = splitWords[0];
        }
        else
        {
            name = gameObject.name;
        }

        gameObject.name = name + "_" + level + "_" + (splitWords.Length > 2 ? splitWords[2] : "0");
    }

    public void setLevel(int curLevel)
    {
        level = curLevel;
        setLevelToName();

        gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);

        fireRange = initFireRange + (level * incFireRange);
        // Level 1 gives range 525, an interval of 1.85 seconds and 30 damage per second.
        fireRate = initFireRate - (level * incFireRate);
        firePower = initFirePower + (level * incFirePower);
        
    }

    public void addLevel()
    {
        level = level + 1;
        setLevel(level);

        gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);
    }

    public int getLevel()
    {
        return level;
    }
}
