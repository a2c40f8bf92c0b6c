/*
 * Drives a player-mounted artillery gun: mounting swaps the first-person player for the gun's own
 * camera and mouse look, and while mounted the fire button, right-click zoom and the e key are
 * read every frame. Firing is throttled by gb_Use, then gb_Fire sphere-casts from the tip and
 * sends mc_instantDamage to every collider on the meteor layer within a blast radius of the impact
 * point. Range, reload time, damage and blast radius all come from the upgrade level, which
 * setLevel derives and writes into the object's name; until setLevel runs these four stats are
 * zero.
 */
using UnityEngine;

public class Grandma68 : MonoBehaviour
{	
	public GameObject Cam;
    public Transform tip;
    public LayerMask SphereCastLayer;
    public LayerMask MeteorLayer;

    public GameObject explosion;
	
	//-----------------------------------
	//		Private Variables
	//-----------------------------------
	private int frameStamp;
	private MouseLook mouselook;
	private bool isMounted = false;
	private bool isZoom= false;

    //Scripts
    private float fireRange;
    private float fireRate;
    private float fireNext;
    private float firePower;

    private float blastRadius;

    //Init
    private int level = 1;

    private float initFireRange = 1000;
    private float initFireRate = 5.0f;
    private float initFirePower = 400;

    private float initBlastRadius = 15;

    //Inc
    private float incFireRange = 100;
    private float incFireRate = 0.2f;
    private float incFirePower = 35;

    private float incBlastRadius = 5;
    //--------------
    //Init Functs.
    //--------------
    void Start () {
		mouselook = GetComponentInChildren<MouseLook>();
		mouselook.enabled = false;
		Cam.SetActiveRecursively (false);
    }
    void Update ()
    {
        if (isMounted == true)
        {
            if (Input.GetButton("Fire1"))
            {
                gb_Use();
            }

            if (Input.GetMouseButtonDown(1))
            {
                if (isZoom == true)
                {
                    // Zooming narrows the field of view and cuts mouse sensitivity tenfold so
                    // aiming stays controllable; a second right click restores both.
                    Cam.GetComponent<Camera>().fieldOfView = 41.81528f;
                    mouselook.sensitivityX = 10.0f;
                    mouselook.sensitivityY = 10.0f;
                    isZoom = false;
                }
                else
                {
                    isZoom = true;
                    Cam.GetComponent<Camera>().fieldOfView = 11.0f;

                    mouselook.sensitivityX = 1.0f;
                    mouselook.sensitivityY = 1.0f;
                }

            }

            if (Input.GetKeyDown("e"))
            {
                // frameStamp holds the frame in which mb_mount ran, so an e press in that same
                // frame cannot unmount the gun at once.
                if (frameStamp != Time.frameCount)
                {
                    mb_unmount();
                }
            }
        }
    }
	//-------------
	//  Activated
	//-------------
	public void TurnOnOff ()
	{
		if (isMounted == false){
			mb_mount ();
			frameStamp = Time.frameCount;
		}
	}
	//-------------
	//  Unmount
	//-------------
	public void mb_unmount ()
	{
		GameManager.instance.FPSPlayer.SetActiveRecursively (true);
        GUIManager.instance.showGUIText(8, false);

		if (Cam) {
			Cam.SetActiveRecursively (false);
		}

		if (mouselook) {
			mouselook.enabled = false;
		}

		isMounted = false;
	}
	//-------------
	//  Mount
	//-------------
	public void mb_mount ()
	{
		GameManager.instance.FPSPlayer.SetActiveRecursively (false);
        GUIManager.instance.showGUIText(2, false);
        GUIManager.instance.showGUIText(8, true);

		if (Cam) {
			Cam.SetActiveRecursively (true);
		}

		if (mouselook) {
			mouselook.enabled = true;
		}
		isMounted = true;
	
	}

    public void gb_Use()
    {
        // If the next allowed shot lies more than one reload behind now, it is pulled up to just
        // before now, so holding fire after a pause cannot release a burst of saved shots. With
        // fireRate 4.8 (level 1), fireNext 0 and time 100, fireNext becomes about 99.98, the gun
        // fires and fireNext moves to about 104.78; a call at time 102 then does nothing.
        if (Time.time - fireRate > fireNext)
            fireNext = Time.time - Time.deltaTime;

        if (fireNext < Time.time)
        {
            fireNext += fireRate;
            gb_Fire();
        }
    }

    public void gb_Fire()
    {
        if (audio.isPlaying) audio.Stop();
        audio.Play();

        RaycastHit hit = new RaycastHit();

        if (Physics.SphereCast(tip.position, 1.5f, tip.forward, out hit, fireRange,SphereCastLayer))
        {
            // The impact point is the hit object's position shifted by a random whole number from
            // -3 to 2 on each axis, since the integer Random.Range excludes its maximum.
            Vector3 damagePos = new Vector3(hit.transform.position.x + Random.Range(-3, 3), hit.transform.position.y + Random.Range(-3, 3), hit.transform.position.z + Random.Range(-3, 3));
            Instantiate(explosion, damagePos, Quaternion.identity);

            Collider[] hitColliders = Physics.OverlapSphere(damagePos, blastRadius, MeteorLayer);
            foreach (Collider en in hitColliders)
            {
                en.gameObject.SendMessage("mc_instantDamage", firePower, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            // On a miss the explosion still happens at full range along the barrel, so meteors
            // near that point still take area damage.
            Vector3 damagePos = tip.position + (tip.forward * fireRange);
            Instantiate(explosion, damagePos, Quaternion.identity);

            Collider[] hitColliders = Physics.OverlapSphere(damagePos, blastRadius, MeteorLayer);
            foreach (Collider en in hitColliders)
            {
                en.gameObject.SendMessage("mc_instantDamage", firePower, SendMessageOptions.DontRequireReceiver);
            }
        }

    }
    //---------------------------
    // Basic Upgrade Methods
    //---------------------------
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

        //Upgrade Stats
        fireRange = initFireRange + (level * incFireRange);
        // Level 1 gives range 1100, reload 4.8 seconds, damage 435 and blast radius 20; each level
        // adds 100, 35 and 5 and takes 0.2 seconds off the reload.
        fireRate = initFireRate - (level * incFireRate);
        firePower = initFirePower + (level * incFirePower);
        blastRadius = initBlastRadius + (level * incBlastRadius);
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
