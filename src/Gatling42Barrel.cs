/*
 * Player-mounted rotary gun. TurnOnOff mounts it, replacing the FPS player with the turret camera
 * and MouseLook. While it is mounted, holding Fire1 first runs prep, a spin-up as long as the
 * first audio clip; after that, each held frame spins the barrel and calls gb_Use, which
 * rate-limits shots into gb_Fire. gb_Fire sphere-casts from the tip and deals instant damage to
 * the hit object's parent through a cached Comet or MeteorChild. Right mouse toggles zoom and E
 * unmounts; the level stored in the name sets firePower, fireRate and fireRange.
 */
using UnityEngine;
using System.Collections;

public class Gatling42Barrel : MonoBehaviour
{

    #region "Prefabs, Pools, and Misc"
    public AudioClip[] audios;
    public GameObject Cam;
    public Transform projectile;
    public Transform tip;
    public Transform spark;
    public Transform barrel;
    public LayerMask SphereCastLayer;
    #endregion

    #region "Fire Attribs"
    private MouseLook mouselook;
    //Current Values
    private float firePower;
    private float fireRate;
    private float fireNext;
    private float fireRange;
    #endregion

    #region "Misc"
    private bool isZoom = false;
    private bool isMounted = false;
    private bool isPrepping = false;
    private bool canFire = false;
    /// <summary>
    /// Frame of the last mount; the E check in Update skips that frame, so a mount and an unmount
    /// cannot happen in the same frame.
    /// </summary>
    private int frameStamp = 0;
    /// <summary>
    /// lastTarget, curMC and curComet cache the parent object last hit and its damage component, so
    /// the component lookup runs only when the target changes.
    /// </summary>
    private GameObject lastTarget;
    private MeteorChild curMC;
    private Comet curComet;
    //Initial Values
    private float initFirePower = 3;
    /// <summary>
    /// Level 1 gives 0.11 minus 0.01, that is 0.1 seconds between shots.
    /// </summary>
    private float initFireRate = 0.11f;
    private float initFireRange = 500;

    //Incremental Values
    private float incFirePower = 2.0f;
    private float incFireRate = 0.01f;
    private float incFireRange = 150;

    private int level = 1;
    #endregion


    void Start()
    {
        // MouseLook must exist on a child; Start disables it and the camera, so the gun does
        // nothing until it is mounted.
        mouselook = GetComponentInChildren<MouseLook>();
        mouselook.enabled = false;
        Cam.SetActiveRecursively(false);
    }

    void Update()
    {
        if (this.isMounted)
        {
            //Clicking while still firing
            if (Input.GetButtonUp("Fire1"))
            {
                // Releasing Fire1 stops the sound and, once spun up, clears canFire, so the next
                // press needs a fresh spin-up; during a spin-up, prep handles the release itself.
                audio.Stop();
                if (!this.isPrepping)
                    canFire = false;
            }

            //starting fire
            if (Input.GetButton("Fire1"))
            {
                // While firing, the barrel spins at a fixed 400 degrees per second about its local
                // forward axis.
                if (canFire)
                {
                    barrel.Rotate(Vector3.forward * 400 * Time.deltaTime, Space.Self);
                    gb_Use();
                }
                else if (!this.isPrepping)
                {
                    this.isPrepping = true;
                    // isPrepping is set before the coroutine starts, so later frames with Fire1
                    // held do not start a second spin-up.
                    StartCoroutine(this.prep());
                }
            }

            //Zoom view
            if (Input.GetMouseButtonDown(1))
            {
                // Right click toggles the field of view between about 41.8 and 11 and switches
                // mouse sensitivity between GameManager's normal and zoom values.
                if (isZoom)
                {
                    // Zoom out
                    Cam.GetComponent<Camera>().fieldOfView = 41.81528f;
                    mouselook.sensitivityX = GameManager.instance.normalViewSensitivity;
                    mouselook.sensitivityY = GameManager.instance.normalViewSensitivity;
                    isZoom = false;
                }
                else
                {
                    // Zoom in
                    isZoom = true;
                    Cam.GetComponent<Camera>().fieldOfView = 11.00f;
                    mouselook.sensitivityX = GameManager.instance.zoomViewSensitivity;
                    mouselook.sensitivityY = GameManager.instance.zoomViewSensitivity;
                }
            }

            // The frame check ignores E on the same frame the gun was mounted.
            if (Input.GetKeyDown("e") && frameStamp != Time.frameCount)
            {
                this.mb_unmount();
            }
        }
    }



    public void TurnOnOff()
    {

        // Only mounts; unmounting happens through E in Update.
        if (!this.isMounted)
        {
            this.mb_mount();
            this.frameStamp = Time.frameCount;
        }
    }


    public void mb_unmount()
    {
        audio.Stop();

        this.isPrepping = false;
        canFire = false;

        // Halts a running prep and any gb_Fire that is in progress.
        StopAllCoroutines();

        // Restores the FPS player and hides GUI text 8, which mb_mount shows.
        GameManager.instance.FPSPlayer.SetActiveRecursively(true);       //Turning on FPS Controller again
        GUIManager.instance.showGUIText(8, false);
        //Turning off Main Camera w/c is turret's camera
        if (Cam)
        {
            Cam.SetActiveRecursively(false);
        }
        if (mouselook)
        {
            mouselook.enabled = false;
        }
        this.isMounted = false;
    }

    public void mb_mount()
    {
        //Turning off FPS Controller Camera
        GameManager.instance.FPSPlayer.SetActiveRecursively(false);
        // GUI text 2 is hidden and 8 is shown while mounted; mb_unmount hides 8 again.
        GUIManager.instance.showGUIText(2, false);
        GUIManager.instance.showGUIText(8, true);

        //Turning on Main Camera w/c is turret's camera
        if (Cam)
        {
            Cam.SetActiveRecursively(true);
        }
        if (mouselook)
        {
            mouselook.enabled = true;
        }
        this.isMounted = true;
    }

    //Input on using ready gun
    public void gb_Use()
    {
        // After a gap longer than fireRate, fireNext resets to just before now, so one shot fires
        // instead of a burst. Each call starts at most one gb_Fire, so the rate cannot exceed one
        // shot per frame. Example: fireRate 0.1, fireNext 5.0 and Time.time 5.02 fire a shot and
        // set fireNext to 5.1, and frames before 5.1 skip.
        if (Time.time - this.fireRate > this.fireNext)
        {
            this.fireNext = Time.time - Time.deltaTime;
        }
        if (this.fireNext < Time.time)
        {
            this.fireNext += this.fireRate;
            this.StartCoroutine(this.gb_Fire());
        }
    }

    public IEnumerator gb_Fire()
    {
        // Started only when not already playing, so the loop clip set at the end of prep keeps
        // running across shots.
        if (!audio.isPlaying)
        {
            audio.Play();
        }
        // The projectile gets ±0.1 of jitter on world x and y and +0.2 on z; damage in this method
        // comes from the sphere cast, not from the projectile.
        RaycastHit hit = new RaycastHit();

        // Instantiate a Projectile
        Instantiate(this.projectile, new Vector3(this.tip.position.x + Random.Range(-0.1f, 0.1f), this.tip.position.y + Random.Range(-0.1f, 0.1f), this.tip.position.z + 0.2f), tip.transform.rotation);

        //SphereCast the area around the tip of the barrel
        if (Physics.SphereCast(this.tip.position, 1.5f, this.tip.forward, out hit, this.fireRange, this.SphereCastLayer))
        {

            Instantiate(this.spark, hit.point, Quaternion.identity);
            // Refreshes the cache when the hit parent changes. Objects named "Comet(Clone)" or
            // "HugeAsteroid(Clone)" use Comet, and any other uses MeteorChild from the parent's
            // children. hit.transform must have a parent.
            if (!lastTarget || lastTarget != hit.transform.parent.gameObject)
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
            // Damage goes through the cached component that matches the target's name type; if
            // that component is missing, no damage is dealt.
            if (lastTarget == hit.transform.parent.gameObject)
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

        // All work happens before this first yield, so each gb_Fire finishes in the frame it
        // starts.
        yield return null;
    }


    private IEnumerator prep()
    {
        Debug.Log("Prepping Start " + Time.time);
        // The spin-up lasts as long as audios[0]; audios needs at least two clips, since audios[1]
        // becomes the firing loop.
        float prepEnd = Time.time + this.audios[0].length;
        float rotateSpeed = 0;

        audio.clip = this.audios[0];
        audio.Play();

        // Barrel speed ramps by 150 degrees per second each second; a 2-second clip would end near
        // 300 degrees per second.
        while (prepEnd > Time.time)
        {
            //Clicking while prepping
            if (Input.GetButtonUp("Fire1"))
            {
                audio.Stop();
                this.isPrepping = false;
                Debug.Log("Prepping Cancelled " + Time.time);
                // Stops every coroutine on this component, including this one, so it does not
                // resume after its next yield and canFire stays false.
                StopAllCoroutines();
            }

            barrel.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime, Space.Self);
            rotateSpeed += 150 * Time.deltaTime;
            yield return null;
        }
        audio.Stop();
        audio.clip = this.audios[1];
        // Only a spin-up that runs to its end sets canFire, and it leaves audios[1] loaded for
        // gb_Fire.
        this.canFire = true;
        this.isPrepping = false;
        Debug.Log("Prepping Done " + Time.time);
    }

    #region "Upgradable Function"
    /// <summary>
    /// Same base_level_suffix name parsing as the turrets; int.Parse throws on a non-integer second
    /// segment.
    /// </summary>
    public void setLevelFromName()
    {
        string[] curName = gameObject.name.Split('_');
        string objectName = string.Empty;
        if (curName.Length > 1)
        {
            objectName = curName[0];
            level = int.Parse(curName[1]);
            setLevel(level);
        }
        else
            objectName = gameObject.name;
        gameObject.name = objectName + "_" + level + "_" + (curName.Length > 2 ? curName[2] : "0");
        gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);
    }

    public void setLevelToName()
    {
        string[] curName = gameObject.name.Split('_');
        string objectName = string.Empty;
        if (curName.Length > 1)
            objectName = curName[0];
        else
            objectName = gameObject.name;
        gameObject.name = objectName + "_" + level + "_" + (curName.Length > 2 ? curName[2] : "0");
    }



    public void setLevel(int curLevel)
    {
        level = curLevel;
        this.setLevelToName();
        gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);
        // Level 3 gives firePower 9, fireRate 0.08 and fireRange 950; fireRate reaches 0.01 at
        // level 10.
        firePower = initFirePower + (level * incFirePower);
        fireRate = initFireRate - (level * incFireRate);
        fireRange = initFireRange + (level * incFireRange);
    }

    public void addLevel()
    {
        level++;

        // setLevel already sent Upgradable_updateLevel, so it goes out twice per addLevel.
        setLevel(level);

        gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);
    }

    public int getLevel()
    {
        return level;
    }
    #endregion
}
