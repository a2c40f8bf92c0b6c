/*
 * Runs one laser beam from a turret tip to a meteor or comet, redrawing the line each frame and
 * applying accumulated damage in batches. Lazer spawns the beam, parents it to its tip and calls
 * lb_engage; the coroutine then destroys the beam's GameObject when the target is gone or too
 * close.
 */
using UnityEngine;
using System.Collections;

public class LaserBeam : MonoBehaviour
{
    public void lb_engage(Transform targ, Transform superTip, float damage, Vector3 hitpoint)
    {
        StartCoroutine(inflictDamage(targ, superTip, damage, hitpoint));
    }

    IEnumerator inflictDamage(Transform targ, Transform superTip, float damage, Vector3 hitpoint)
    {
        float timeStart = Time.time + 0.5f;

        float totalDamage = 0;

        LineRenderer laser = GetComponent<LineRenderer>();
        laser.SetWidth(0.03f, 0.1f);

        // The receiver is looked up from the target's parent: a MeteorChild is preferred,
        // otherwise a Comet, and with neither the beam is destroyed without dealing damage.
        MeteorChild mcTarget = targ.parent.gameObject.GetComponentInChildren<MeteorChild>();
        Comet com = targ.parent.gameObject.GetComponentInChildren<Comet>();

        if (mcTarget)
        {
            while (targ)
            {
                // damage is per second; with 30 (Lazer level 1) at 60 frames per second each frame
                // adds 0.5, so the first batch after the 0.5 second delay is about 15 and later
                // batches every 0.1 seconds about 3.
                totalDamage = totalDamage + (damage * Time.deltaTime);
                
                // A destroyed target, or one under 20 units ahead in the parent tip's local space,
                // including behind, ends the beam; the z test relies on the parent Lazer sets.
                if (!targ)
                {
                    Destroy(gameObject);
                }
                else if (transform.parent.InverseTransformPoint(targ.position).z < 20)
                {
                    Destroy(gameObject);
                }
                else
                {
                    laser.SetPosition(0, superTip.position);
                    laser.SetPosition(1, targ.position);

                    if (timeStart < Time.time)
                    {
                        mcTarget.mc_instantDamage(totalDamage);
                        totalDamage = 0;

                        timeStart = Time.time + 0.1f;
                    }
                }
                yield return null;
            }
        }
        else if (com)
        {
            while (targ)
            {
                totalDamage = totalDamage + (damage * Time.deltaTime);

                if (!targ)
                {
                    Destroy(gameObject);
                }
                else if (transform.parent.InverseTransformPoint(targ.position).z < 20)
                {
                    Destroy(gameObject);
                }
                else
                {
                    laser.SetPosition(0, superTip.position);
                    laser.SetPosition(1, targ.position);

                    if (timeStart < Time.time)
                    {
                        com.mc_instantDamage(totalDamage);

                        totalDamage = 0;

                        timeStart = Time.time + 0.1f;
                    }
                }
                yield return null;
            }
        }
        else
        {
            Debug.Log("LaserBeam Script: No MeteorChild Found");
        }
        Destroy(gameObject);
    }
}
