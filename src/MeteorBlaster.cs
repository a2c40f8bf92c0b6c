/*
 * Twin-barrel gun that a player can mount or that an AI can steer through the aiIntegratable
 * component on the same object. Mounting swaps the first-person player for the gun camera and
 * mouse look, and Update reads fire and zoom only while the AI is not in control. Both paths shoot
 * through mb_Use, which throttles shots and waits for the firing animation, and mb_fire, which
 * sphere-casts from the main tip and damages a cached Comet or MeteorChild. mb_Engage starts
 * mb_Control, which aims the handle and keeps firing until the target is lost.
 */
using UnityEngine;
using System.Collections;


public class MeteorBlaster : MonoBehaviour {

	//-----------------------------------
	//		Public Variables
	//-----------------------------------
	public GameObject Cam;
	public Transform leftTip;
	public Transform rightTip;
    public Transform mainTip;
	public Transform projectile;
	public Transform handle;
    public Transform spark;
    public LayerMask SphereCastLayer;
	
	//-----------------------------------
	//		Private Variables
	//-----------------------------------
    private aiIntegratable myController;
    private Transform curTarget;
    private GameObject lastTarget;
    private MeteorChild curMC;
    private Comet curComet;
	private float fireNext;
	
	//--------------------------------
	//	 Mounting Variables
	//--------------------------------
	private int frameStamp ;
	private MouseLook mouselook;
	private bool isMounted = false;
	private bool isZoom;

    //--------------------------------
    // Script Variables
    //--------------------------------
    private float fireRange = 500;
    private float fireRate = 0.25f;
    private float firePower = 5;
    private float reactionSpeed = 5;

    private int level= 1;

    private float initFireRange = 350;
    private float initFireRate = 0.75f;
    private float initFirePower = 20;
    private float initReactionSpeed = 4;

    private float incFireRange = 75;
    private float incFireRate = 0.06f;
    private float incFirePower = 5;
    private float incReactionSpeed = 1.2f;
	
	//--------------------------------
	// Init Functs.
	//--------------------------------

	void Awake() {
		mouselook = handle.gameObject.GetComponent<MouseLook>();
		mouselook.enabled = false;
		Cam.SetActiveRecursively (false);

		// At triple speed the firing animation ends sooner, and mb_Use refuses to fire while it
		// plays, so this speed also bounds the fire rate.
		animation["MeteorBlaster"].speed = 3;

        myController = gameObject.GetComponent<aiIntegratable>();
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

	void Update () {
		if (isMounted == true) {
            if (!myController.AiIsControlled())
            {
                if(Input.GetButton ("Fire1")) {
                    mb_Use ();
                }

                if(Input.GetMouseButtonDown(1)) {
                    if(isZoom == true) {
                        Cam.GetComponent<Camera>().fieldOfView = 41.81528f;
                        mouselook.sensitivityX = 6.0f;
                        mouselook.sensitivityY = 6.0f;
                        isZoom = false;
                    }
                    else {
                        isZoom = true;
                        Cam.GetComponent<Camera>().fieldOfView = 11.0f;

                        mouselook.sensitivityX = 1.0f;
                        mouselook.sensitivityY = 1.0f;
                    }
                }
            }

            // frameStamp holds the mounting frame, so an e press in the frame the gun was mounted
            // does not unmount it again.
            if(frameStamp != Time.frameCount &&Input.GetKeyDown("e")) {
                mb_unmount();
            }

            // When the AI takes over a mounted gun, the handle's MouseLook is switched off while
            // mb_Control aims the handle.
            if (myController.AiIsControlled() && mouselook.enabled == true)
            {
                mouselook.enabled = false;
            }
		}
	}
	//-------------
	//  Unmount
	//-------------
	public void mb_unmount ()
	{
		GameManager.instance.FPSPlayer.SetActiveRecursively (true);
        GUIManager.instance.showGUIText(3, false);

		if (Cam) {
			Cam.SetActiveRecursively (false);
		}

		if (mouselook) {
			mouselook.enabled = false;
		}

        isMounted = false;

        // While the AI is in control its coroutine keeps running after the player leaves;
        // otherwise all coroutines stop.
        if (!myController.AiIsControlled())
        {
            StopAllCoroutines();
        }
	}
	//-------------
	//  Mount
	//-------------
	public void mb_mount ()
	{
        GUIManager.instance.showGUIText(2, false);
        GUIManager.instance.showGUIText(3, true);
		GameManager.instance.FPSPlayer.SetActiveRecursively (false);
		
		if (Cam) {
			Cam.SetActiveRecursively (true);
		}

		if (mouselook) {
			mouselook.enabled = true;
		}
        isMounted = true;
	}
	//------------
	// Use
	//------------
	public void mb_Use () {

        // A fireNext more than one fireRate in the past is pulled up to just before now so no
        // burst of saved shots fires. At level 1 fireRate is 0.69, so held fire gives at most one
        // shot per 0.69 seconds, fewer while the animation plays.
        if (Time.time - fireRate > fireNext)
            fireNext = Time.time - Time.deltaTime;

        if (fireNext < Time.time && !animation.isPlaying)
        {
            fireNext += fireRate;

            mb_fire();
        }
	}

    public IEnumerator mb_Control()
    {
        while (myController.AiIsControlled())
        {
            // A destroyed target compares equal to null, so losing it hands control back and
            // StopAllCoroutines ends this loop too.
            if (curTarget == null)
            {
                myController.AiSetIsControlled(false);
                StopAllCoroutines();
            }
            else
            {
                Quaternion newrot = Quaternion.LookRotation(curTarget.position - handle.position);
                // Slerp by deltaTime times reactionSpeed eases the handle toward the target; at
                // level 1 reactionSpeed is 5.2, so at 60 frames per second each frame covers about
                // 9 percent of the remaining turn.
                handle.rotation = Quaternion.Slerp(handle.rotation, newrot, Time.deltaTime * reactionSpeed);

                RaycastHit hit = new RaycastHit();

                // An out-of-range target, or a Player as the first thing along the barrel, clears
                // curTarget and the next pass releases control; any other hit, or no hit, fires.
                if (Vector3.Distance(handle.position, curTarget.position) > fireRange)
                {
                    curTarget = null;
                }
                else if (Physics.Raycast(handle.position, handle.forward, out hit))
                {

                    if (hit.transform.tag == "Player")
                    {
                        curTarget = null;
                    }
                    else
                    {

                        mb_Use();
                    }
                }
                else
                {
                    mb_Use();
                }
            }

            yield return null;
        }
    }

    public void mb_fire()
    {
        Instantiate(projectile, leftTip.transform.position, leftTip.transform.rotation);
        
        if(!animation.isPlaying)
        animation.Play();

        audio.Play();

        RaycastHit hit = new RaycastHit();

        if (Physics.SphereCast(mainTip.position, 0.5f, mainTip.forward, out hit, fireRange,SphereCastLayer))
        {
            Instantiate(spark, hit.point, Quaternion.identity);

            // The component lookup runs only when the hit parent changes: objects named
            // Comet(Clone) or HugeAsteroid(Clone) use Comet, all others MeteorChild, and the
            // result is cached for later shots at the same parent.
            if(lastTarget == null || lastTarget != hit.transform.parent.gameObject)
            {
                if (hit.transform.parent.gameObject.name == "Comet(Clone)" || hit.transform.parent.gameObject.name == "HugeAsteroid(Clone)")
                {
                    curComet = hit.transform.parent.gameObject.GetComponent<Comet>();
                }
                else
                {
                    curMC = hit.transform.parent.gameObject.GetComponentInChildren<MeteorChild>();
                }

                lastTarget = hit.transform.parent.gameObject;
            }

            // The component is chosen again by the cached parent's name, and a missing component
            // means no damage.
            if(lastTarget == hit.transform.parent.gameObject)
            {
                if (lastTarget.name == "Comet(Clone)" || lastTarget.name == "HugeAsteroid(Clone)")
                {
                    if (curComet)
                    {
                        curComet.mc_instantDamage(firePower);
                    }
                }
                else
                {
                    if (curMC)
                    {
                        curMC.mc_instantDamage(firePower);
                    }
                }
            }
        }
        // The right-barrel projectile is spawned after the damage check, on hits and misses alike.
        Instantiate(projectile, rightTip.transform.position, rightTip.transform.rotation);
    }

    public void mb_Engage(GameObject aTarget)
    {
        // aiIntegratable.AiEngage sets the control flag before its SendMessage, which mb_Control
        // needs in order to loop; this method is reached that way when functionEngage names it.
        curTarget = aTarget.transform;
        StartCoroutine(mb_Control());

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

        reactionSpeed = initReactionSpeed + (level * incReactionSpeed);
        fireRange = initFireRange + (level * incFireRange);
        // Level 1 gives range 425, reload 0.69 seconds, damage 25 and reactionSpeed 5.2; each
        // level adds 75, 5 and 1.2 and takes 0.06 seconds off the reload.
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
