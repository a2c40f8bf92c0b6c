/*
 * Automatic multi-barrel turret with the same scan, aim and fire cycle as Artillery01. It differs
 * in three ways: its sphere cast is wider, its smoke comes from its barrels in turn, and each
 * blast lands at a random offset. Outside build mode it picks a MeteorLayer collider, turns Gun
 * toward it, and fires at the position of whatever the barrel's cast hits on SphereCastLayer. All
 * stats, including accuracy, come from level through setLevel, which also writes the level into
 * the object name and notifies Upgradable_updateLevel receivers.
 */
using UnityEngine;

public class Artillery03 : MonoBehaviour
{

    #region "Prefabs, Pools and Misc"
    public Transform Gun;
    public GameObject explosion;
    public LayerMask MeteorLayer;
    public LayerMask SphereCastLayer;
    public ParticleEmitter[] smoke;
    private Transform curTarget;
    #endregion

    #region "Firing Attribs"
    //Current Values
    private float fireNext;
    private float fireRange;
    private float fireRate;
    private float firePower;
    private float reactionSpeed;
    private float blastRadius;
    /// <summary>
    /// Half-width of the random blast offset on each axis, so smaller is tighter; level 1 gives
    /// 14.7.
    /// </summary>
    private float accuracy;        //added random error to fire

    /// <summary>
    /// Index into smoke that cycles 0 to 3, so smoke needs at least four emitters.
    /// </summary>
    private int currentBarrel;

    //Incremental Values
    private float incFireRange = 120;
    private float incFireRate = 0.08f;
    private float incFirePower = 2;
    private float incReactionSpeed = 1;
    private float incBlastRadius = 1;
    private float incAccuracy = 0.3f;

    //Initial Valus
    private float initFireRange = 500;
    private float initFireRate = 0.9f;
    private float initFirePower = 3;
    private float initReactionSpeed = 5;
    private float initBlastRadius = 1;
    private float initAccuracy = 15f;

    private int level = 1;
    #endregion


    void Update()
    {
        if (!GameManager.instance.isInBuildMode)
        {
            if (curTarget != null)
            {
                Vector3 aimPoint = this.curTarget.position;

                if (this.transform.InverseTransformPoint(aimPoint).y > -2)
                {
                    Quaternion rotation = Quaternion.LookRotation(new Vector3(aimPoint.x, aimPoint.y, aimPoint.z) - Gun.position);
                    Gun.rotation = Quaternion.Slerp(Gun.rotation, rotation, Time.deltaTime * this.reactionSpeed);

                    // The cast below uses radius 10, and it follows the barrel's current facing,
                    // so firing waits until the gun has turned onto something.
                    RaycastHit hit = new RaycastHit();

                    if (Vector3.Distance(this.Gun.position, curTarget.position) > fireRange)
                    {
                        curTarget = null;
                    }
                    else if (Physics.SphereCast(Gun.position, 10, Gun.forward, out hit, this.fireRange, this.SphereCastLayer))
                    {
                        // Same catch-up reset as Artillery01: after a gap longer than fireRate
                        // (0.82 at level 1), fireNext restarts just before now, so only one shot
                        // fires.
                        if (Time.time - fireRate > fireNext)
                        {
                            fireNext = Time.time - Time.deltaTime;
                        }
                        if (fireNext < Time.time)
                        {
                            fireNext += this.fireRate;
                            this.smoke[currentBarrel].Emit(20);
                            currentBarrel++;
                            // Wraps at a fixed 4, independent of smoke.Length.
                            if (currentBarrel == 4)
                                currentBarrel = 0;
                            // Aims the blast at the hit object's transform position rather than at
                            // the contact point.
                            this.Fire(hit.transform.position);
                        }
                    }
                }
                else
                {
                    curTarget = null;
                }
            }
            else
            {
                Scan();
            }
        }
    }

    public void Fire(Vector3 pos)
    {
        audio.Play();
        // Each axis is offset on its own within [-accuracy, accuracy]; at level 1 that is up to
        // 14.7 units per axis, against a 2-unit damage radius.
        Vector3 blastPos = new Vector3(pos.x + Random.Range(-this.accuracy, this.accuracy), pos.y + Random.Range(-this.accuracy, this.accuracy), pos.z + Random.Range(-this.accuracy, this.accuracy));
        Instantiate(this.explosion, blastPos, Quaternion.identity);
        Collider[] col = Physics.OverlapSphere(blastPos, this.blastRadius, this.MeteorLayer);
        foreach (Collider colx in col)
        {
            colx.gameObject.SendMessage("mc_instantDamage", this.firePower, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Scan()
    {
        // Same ring search as Artillery01; at level 1 (range 620) the radii are 124, 155, about
        // 206.7, 310 and 620.
        for (float ctr = 5; ctr > 0; ctr--)
        {
            Collider[] col = Physics.OverlapSphere(transform.position, this.fireRange / ctr, this.MeteorLayer);
            if (col.Length > 0)
            {
                curTarget = col[0].transform;
                break;
            }
        }
    }

    #region "Upgradable Function"
    /// <summary>
    /// Same name parsing as Artillery01: "base_level_suffix" gives the level, and int.Parse throws
    /// on a non-integer second segment.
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
        // Level 5 gives fireRange 1100, fireRate 0.5, firePower 13, reactionSpeed 10, blastRadius
        // 6 and accuracy 13.5. fireRate drops 0.08 per level and is 0.1 at level 10.
        fireRange = initFireRange + (level * incFireRange);
        fireRate = initFireRate - (level * incFireRate);
        firePower = initFirePower + (level * incFirePower);
        reactionSpeed = initReactionSpeed + (level * incReactionSpeed);
        blastRadius = initBlastRadius + (level * incBlastRadius);
        accuracy = initAccuracy - (level * incAccuracy);
    }

    public void addLevel()
    {
        level++;

        // setLevel has already sent Upgradable_updateLevel, so the message goes out twice per
        // addLevel.
        setLevel(level);

        gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);
    }

    public int getLevel()
    {
        return level;
    }
    #endregion


}
