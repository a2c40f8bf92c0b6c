/*
 * Models a booster whose speed drops linearly as its load rises, with capacity and top speed
 * derived from an upgrade level kept in the GameObject's name as base_level_suffix. setLevel
 * recomputes both stats and renames the object, and setLoad must be called again afterwards to
 * refresh curSpeed.
 */
using UnityEngine;

public class Booster : MonoBehaviour {

	public float capacity;
	public float maxSpeed;
	public GameObject particle;
	
	public float getCapacity() {
		return capacity;
	}
	public float getMaxSpeed() {
		return maxSpeed;
	}
	public float getCurSpeed() {
		return curSpeed;
	}
	
	
	private float curLoad;
	private float curSpeed;
	private float used;
    //----------
    private int level = 1;

    //init
    private float initCapacity = 200;
    private float initSpeed = 1;
    //inc
    private float incCapacity = 20;
    private float incSpeed = 0.3f;
	
	void Start () {
		if(GameManager.instance.isInBuildMode == false) {
			audio.Play ();
			particle.SetActiveRecursively (true);
		}
		else {
			particle.SetActiveRecursively (false);
		}
	}
	
	
	public void setLoad (float cap) {
		curLoad = cap;
		if(cap==0) {
			curSpeed = maxSpeed;
			used = 0;
		}
		else {
			// used is the load as a percentage of capacity; at level 1 capacity is 220 and
			// maxSpeed 1.3, so setLoad(110) gives used 50 and curSpeed 0.65. Loads above capacity
			// push used past 100 and curSpeed below zero.
			used = cap/capacity*100;
			curSpeed = (maxSpeed / 100) * (100 - used);
		}
		Debug.Log("Used is "+used+"  Current Speed is "+curSpeed+" Load is ("+curLoad+"/"+capacity+")");
	}


    public void setLevelFromName()
    {
        string[] splitWords = gameObject.name.Split('_');

        string name = string.Empty;

        if (splitWords.Length > 1)
        {
            name = splitWords[0];
            // int.Parse throws if the second segment is not a number; for "Booster_3_1" the level
            // becomes 3 and the name is rebuilt unchanged.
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
        
        capacity = initCapacity+ (level *incCapacity);
        maxSpeed = initSpeed + (level * incSpeed);
    }

    public void addLevel()
    {
        // Receivers of Upgradable_updateLevel get it twice per call, once from setLevel and once
        // below.
        level = level + 1;
        setLevel(level);

        gameObject.SendMessage("Upgradable_updateLevel", level, SendMessageOptions.DontRequireReceiver);
    }

    public int getLevel()
   {
        return level;
    }
}
