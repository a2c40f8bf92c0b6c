/*
 * The space game's ShipManager: the player's ship, its speed from the boosters and the block load, and
 * its flight along the level's route. The naval match's ships run on shipManager (shipManager.cs).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShipManager : MonoBehaviour 
{
    private Booster[] boosters;
    public float shipMovementSpeed;
    /// <summary>
    /// Blocks left over after every booster is filled; set only when some remain.
    /// </summary>
    private float excessLoad;
    /// <summary>
    /// Index into SceneBuilder.pathCollection of the node the ship is heading for.
    /// </summary>
    private int currentNode;
    private float shipRotationSpeed = 1;

    public void setSpeed(float speed)
    {
        this.shipMovementSpeed = speed;
    }


    public void initShipManager()
    {
        calculateSpeed();
    }

    public void initLaneMovement()
    {
        StartCoroutine(startCircling());
    }

    /// <summary>
    /// Hands the block count to the boosters in child order, each taking up to its capacity, e.g. 5
    /// blocks over capacities 3 and 4 load 3 then 2. Speed sums the boosters' current speeds but
    /// stops at 30; if blocks remain after all boosters, speed drops to 1.
    /// </summary>
    private void calculateSpeed()
    {
        this.boosters = GetComponentsInChildren<Booster>();

        this.shipMovementSpeed = 0;
        float loads = PlayerManager.instance.pm_getBlockCount();

        for (int i = 0; i < this.boosters.Length; i++)
        {
            if (loads <= this.boosters[i].getCapacity())
            {
                this.boosters[i].setLoad(loads);
                loads = 0;
            }
            else if (loads >= this.boosters[i].getCapacity())
            {
                this.boosters[i].setLoad(this.boosters[i].getCapacity());
                loads -= this.boosters[i].getCapacity();
            }

            if (this.shipMovementSpeed + this.boosters[i].getCurSpeed() > 30)
            {
                this.shipMovementSpeed = 30;
            }
            else
            {
                this.shipMovementSpeed += this.boosters[i].getCurSpeed();
            }
        }

        if (loads > 0)
        {
            this.excessLoad = loads;
            this.shipMovementSpeed = 1;
        }

        // Publishes the result to PlayerManager and to GUI text slot 9, so PlayerManager.instance
        // and GUIManager.instance must exist before this runs.
        PlayerManager.instance.pm_shipSpeed = this.shipMovementSpeed;
        GUIManager.instance.updateGUIText(9, "Speed: " + PlayerManager.instance.pm_shipSpeed.ToString("F1"));
    }

    //This activates the movement of the ship
    public IEnumerator startCircling()
    {
        while (true)
        {
            // Within 8 units of its node the ship advances; at the last node it either ends the
            // mission as a success or, with loopedPath, wraps to node 0. The path must hold at
            // least one node or the indexing throws.
            if (Vector3.Distance(SceneBuilder.pathCollection[currentNode], transform.position) < 8)
            {

                if (currentNode == SceneBuilder.pathCollection.Count - 1 && !SceneBuilder.loopedPath)
                {
                    StopAllCoroutines();
                    Debug.Log("Destination REACHED!");
                    PlayerManager.instance.pm_endMission(true);
                }
                else if (currentNode == SceneBuilder.pathCollection.Count - 1 && SceneBuilder.loopedPath)
                {
                    currentNode = 0;
                    Debug.Log("Destination Looped!");
                }
                else
                {
                    currentNode++;
                }
                
            }
            this.moveToNode();
            yield return 0;
        }
    }

    //This moves the ship to node
    public void moveToNode()
    {
        Vector3 targetNodeForward = SceneBuilder.pathCollection[currentNode] - transform.position; //Rotating ship to face current node
        // Each frame turns by the fraction shipRotationSpeed × deltaTime of the remaining angle,
        // about 1/60 at 60 frames per second, so the turn eases out as the ship lines up.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetNodeForward), this.shipRotationSpeed * Time.deltaTime);
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);

        //Moving Ship to current NODE
        Vector3 shipForward = this.transform.TransformDirection(Vector3.forward);
        // The ship always moves along its own forward axis, scaled by the cosine of its angle to
        // the node: full speed when facing it, half at 60°, and none at 90° or when the node is
        // behind.
        float dot = Vector3.Dot(shipForward, targetNodeForward.normalized);
        dot = Mathf.Clamp01(dot);
        targetNodeForward = shipForward * this.shipMovementSpeed * dot;
        transform.Translate(targetNodeForward * Time.deltaTime, Space.World);
    }
}
