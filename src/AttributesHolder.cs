/*
 * Two serializable data holders, so their fields appear in the Unity inspector when a component
 * has them as fields; AIstatus reads the crew and durability values of shipAttributes for its
 * status box.
 */
using UnityEngine;

//Master Attributes
[System.Serializable]
public class captainAttributes
{
    public float experiencePoints;
    public int experienceLevel;
    public float fireRangeBonus;
    public float fireMaxInterval;
    public float navigationSpeedBonus;
}

[System.Serializable]
public class shipAttributes
{
    public float shipmaxDurability;
    public float sailmaxDurability;
    public float sailcurDurability;
    public float sailMaxSpeed;
    public int shipMaxCannons;
    public int shipSpecialCannons;
    public float maxCrew;
    public float currentCrew;
}
