/*
 * Upgrade panel for a placed object. Start adds a small trigger sphere and takes the display name
 * from the part of the object name before the first '_'. TurnOnOffUpgradable toggles the panel,
 * which lists each attribute's current and next-level values computed from the inspector arrays.
 * Its Increase Level button spends upgrade points and sends functionLevelAddName to the object;
 * the shown level changes only when a component calls Upgradable_updateLevel back. For ScanTron or
 * Directron, the panel can also hand the object to the builder for integrating.
 */
using UnityEngine;

public class Upgradable : MonoBehaviour {

	public string functionLevelAddName;
    /// <summary>
    /// attributeName, attributePerLevel and attributeInitial are parallel arrays; the last two must
    /// be at least as long as attributeName.
    /// </summary>
    public string[] attributeName;
    public float[] attributePerLevel;
    public float[] attributeInitial;
	public string namex;
	public int upCost;
	
	private int level = 1;
	private bool showGUI = false;
	private bool isInteg = false;
	
	void Start()
	{
        // A trigger collider with radius 0.75 in local units, added at runtime.
        SphereCollider s = gameObject.AddComponent("SphereCollider") as SphereCollider;
        s.radius = 0.75f;
        s.isTrigger = true;

		string[] curName = gameObject.name.Split('_');
		if(curName.Length > 1)
			namex = curName[0];
		else
			namex = gameObject.name;
		
	}
	
	public void TurnOnOffUpgradable()
	{
		if(!showGUI)
		{
			showGUI = true;
			GUIManager.instance.showGUIText(6, false);
		}
		else
		{
			showGUI = false;
		}
	}
	

	void OnGUI()
	{
		if(showGUI && !isInteg)
		{
            // Height is 30 per attribute plus three rows, plus 30, and the box is centred on
            // screen. For example, 4 attributes give a height of 240 and a top at screen middle
            // minus 135.
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 200, Screen.height / 2 - ((this.attributeName.Length + 3) * 30 * 0.5f) - 30, 400, ((this.attributeName.Length + 3) * 30) + 30), string.Empty, "box");
			GUILayout.BeginVertical();
				GUILayout.Label(namex + "      Level: " + level + "/10     UpgradePoints: " +PlayerManager.instance.pm_upgradePoints);
				// The button is drawn only below level 10, and addAttribute also requires level 9
				// or lower.
				if(level < 10 && GUILayout.Button("Increase Level"))
				{
					addAttribute();
				}
                
                GUILayout.Space(20);
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();
                GUILayout.Label("Stat Name");
                for (int i = 0; i < this.attributeName.Length; i++)
                {
                    GUILayout.Label(this.attributeName[i]);
                }
                GUILayout.EndVertical();

                GUILayout.BeginVertical();
                GUILayout.Label("Current Stat");
                for (int i = 0; i < this.attributeName.Length; i++)
                {
                    // These three attributes fall with level, matching the minus sign in the
                    // turret setLevel formulas, while the others rise. For example, Fire Rate with
                    // initial 1.5 and 0.1 per level shows 1.2 at level 3. Values come from the
                    // inspector arrays, not from the turret.
                    if (this.attributeName[i] == "Fire Rate" || this.attributeName[i] == "Scan Rate" || this.attributeName[i] == "Accuracy")
                    {
                        GUILayout.Label((this.attributeInitial[i] - level * this.attributePerLevel[i]).ToString());
                    }
                    else
                    {
                        GUILayout.Label((this.attributeInitial[i] + level * this.attributePerLevel[i]).ToString());            
                    }
                }
                GUILayout.EndVertical();

                GUILayout.BeginVertical();
                GUILayout.Label("Next Level Stat");
                for (int i = 0; i < this.attributeName.Length; i++)
                {
                    if (level < 10)
                    {
                        if (this.attributeName[i] == "Fire Rate" || this.attributeName[i] == "Scan Rate" || this.attributeName[i] == "Accuracy")
                        {
                            GUILayout.Label((this.attributeInitial[i] - (level + 1) * this.attributePerLevel[i]).ToString());
                        }
                        else
                        {
                            GUILayout.Label((this.attributeInitial[i] + (level + 1) * this.attributePerLevel[i]).ToString());
                        }
                    }
                }
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();

                
                GUILayout.BeginHorizontal();
				if(GUILayout.Button("Close"))
				{
					GUIManager.instance.showGUIText(6, false);
					showGUI = false;
				}
				// The integrate option appears only for these two display names; the builder's
				// isIntegrating flag lets only one object integrate at a time.
				if(namex == "ScanTron" || namex == "Directron")
				{
					if(!isInteg && GUILayout.Button("Start Integrating"))
					{
						// Looks up the builder on the root object zBuilder each time the button is
						// clicked.
						builder build = GameObject.Find("/zBuilder").GetComponent<builder>();
						if(!build.isIntegrating)
						{
							build.Integrator = gameObject;
							build.isIntegrating = true;
							isInteg = true;
						}
					}		
				}
                GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
		else if(isInteg)
		{
			// While integrating, the full panel is replaced by a single Apply button that clears
			// the builder's Integrator and flag.
			GUILayout.BeginArea(new Rect(Screen.width/2 - 100, Screen.height/2 + 50, 200, 25), string.Empty, "label");
			if(GUILayout.Button("Apply Integration"))
			{
				builder build = GameObject.Find("/zBuilder").GetComponent<builder>();
				build.Integrator = null;
				build.isIntegrating = false;
				isInteg = false;
			}
			GUILayout.EndArea();
		}
	}

	public void addAttribute()
	{
		if(level <= 9)
		{
			if(PlayerManager.instance.pm_upgradePoints >= this.upCost)
			{
				// The message goes out first and the points are then deducted; level itself is
				// updated only through Upgradable_updateLevel.
				gameObject.SendMessage(this.functionLevelAddName, SendMessageOptions.DontRequireReceiver);
				PlayerManager.instance.pm_deductUpgradePoints(this.upCost);
			}
		}
	}
	
	/// <summary>
	/// Called by the target's setLevel, addLevel and setLevelFromName to keep the shown level in
	/// step.
	/// </summary>
	public void Upgradable_updateLevel(int lvl)
	{
		level = lvl;
	}
}
