/*
 * Runs the title scene's menu through immediate-mode GUI: OnGUI redraws every call from a set of
 * bool flags, so each button click only flips flags and turns scene objects on or off, and the
 * next GUI pass draws the new screen. The main menu, the options, challenges and credits panels,
 * and the campaign level map share those flags, plus levelSelection, which carries the chosen
 * level from the map buttons to the launch button. The player's save data is loaded once, by name,
 * the first time the main menu has a name to show. Hover sounds and a hidden click target compare
 * the mouse against the same rectangles the buttons use.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public GUISkin MenuSkin;
    public Transform mushroom;
    /// <summary>
    /// Edge flag for the hover sound: set on the first GUI pass with the mouse inside a button
    /// group and cleared once it leaves, so one hover plays the clip at most once.
    /// </summary>
    bool justSounded = false;
    bool isInCampaign = false;
    bool isInOptions = false;
    bool isInChallenge = false;
    bool isInCredits = false;
    bool isInMenu = true;
    /// <summary>
    /// Guards the one-time save load in OnGUI, which Unity calls several times per frame.
    /// </summary>
    bool loadedData = false;
    /// <summary>
    /// Index of the level picked on the map, 0 to 9; 99 lies outside that range, so no level counts
    /// as chosen and neither the launch buttons nor the locked-level message are drawn.
    /// </summary>
    int levelSelection = 99;
    /// <summary>
    /// Indexed in step with levelDesc by level number; Start and showLevelDescription expect ten
    /// filled slots in each.
    /// </summary>
    public GameObject[] levelTitles = new GameObject[10];
    public GameObject[] levelDesc = new GameObject[10];
    public GameObject levelSelect;
    public GameObject developed;
    public GameObject chooseALevel;
    public GameObject warning;
    /// <summary>
    /// Fallback name used until the Kongregate class reports a non-empty username.
    /// </summary>
    string tempName = "player01";
    
    void Start ()
    {
        levelSelect.SetActiveRecursively(false);
        chooseALevel.SetActiveRecursively(false);
        warning.SetActiveRecursively(false);
        Screen.lockCursor = false;
        Screen.showCursor = true;
        makeDescriptions();
        for (int i=0;i<10;i++)
        {
            levelTitles[i].SetActiveRecursively(false);
            levelDesc[i].SetActiveRecursively(false);
        }
        
        // Time.time counts from application start, so reloading this scene after the first five
        // seconds opens straight on the level map instead of the main menu, with the same objects
        // switched as the Campaign button switches.
        if (Time.time > 5)
        {
            isInOptions = false;
            isInMenu = false;
            isInCampaign = true;
            developed.SetActiveRecursively(false);
            levelSelect.SetActiveRecursively(true);
            chooseALevel.SetActiveRecursively(true);
            warning.SetActiveRecursively(true);
        }
    }
    
    void OnGUI ()
    {
        
        GUI.skin = MenuSkin;
        // Checked on every GUI pass, so a username that arrives late still replaces the fallback
        // before it is shown or used to load data.
        if(!string.IsNullOrEmpty(Kongregate.username))
        	tempName = Kongregate.username;
        	
        if (isInMenu)
        {
            // Called before the buttons are drawn so the hover check runs on every pass through
            // the main menu.
            soundInRect();
            // The buttons are chained with else-if, so only the first clicked one in a pass is
            // acted on; Campaign leaves the menu entirely, while the other three only choose which
            // side panel is drawn next to it.
            if(GUI.Button(new Rect(50, 110, 100, 35), "Campaign")) {
                
                isInOptions = false;
                isInChallenge = false;
                isInCredits = false;
                    isInMenu = false;
                isInCampaign = true;
                developed.SetActiveRecursively(false);
                levelSelect.SetActiveRecursively(true);
                chooseALevel.SetActiveRecursively(true);
                warning.SetActiveRecursively(true);
            }
            else if(GUI.Button(new Rect(50, 161, 100, 35), "Challenges")) {
                isInChallenge = true;
                isInOptions = false;
                isInCredits = false;
            }
            else if (GUI.Button(new Rect(50, 212, 100, 35), "Options")) {
                isInChallenge = false;
                isInOptions = true;
                isInCredits = false;
            }
            else if (GUI.Button(new Rect(50, 263, 100, 35), "Credits")) {
                isInChallenge = false;
                isInOptions = false;
                isInCredits = true;
            }
            if (!string.IsNullOrEmpty(tempName))
            {
                GUI.Label(new Rect(50, 65, 600, 50), "Welcome " + tempName + "!");
                // The name is written to the player manager before the load, so the loaded data
                // belongs to the name shown in the welcome line.
                if (!loadedData)
                {
                    loadedData = true;
                    PlayerManager.instance.pm_username = tempName;
                    PlayerManager.instance.pm_loadData(tempName);
                }
            }
            
        }
        else if (isInCampaign)
        {
            campaign();
        }
        // Checked outside the menu/campaign branch, so whichever side panel is flagged is drawn on
        // top of the current screen.
        if (isInOptions)
        {
            GUILayout.BeginArea(new Rect(180, 212, 400, 300));
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Normal View Mouse Sensitivity: "+GameManager.instance.normalViewSensitivity.ToString("F0"));
            // The slider writes straight back into the game manager every pass, so sensitivity
            // changes apply at once with a range of 1 to 20; the label shows the value rounded to
            // a whole number.
            GameManager.instance.normalViewSensitivity = GUILayout.HorizontalSlider(GameManager.instance.normalViewSensitivity,1,20);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Zoom View Mouse Sensitivity: "+GameManager.instance.zoomViewSensitivity.ToString("F0"));
            GameManager.instance.zoomViewSensitivity = GUILayout.HorizontalSlider(GameManager.instance.zoomViewSensitivity,1,20);
            GUILayout.EndHorizontal();
            GameManager.instance.isMute = GUILayout.Toggle(GameManager.instance.isMute,"Mute Sound");
            // Wipes every PlayerPrefs key, then reloads data for the current name so the player
            // manager holds the fresh state rather than the deleted one.
            if(GUILayout.Button("Clear Save Data"))
            {
            	PlayerPrefs.DeleteAll();
                PlayerManager.instance.pm_username = tempName;
                PlayerManager.instance.pm_loadData(tempName);
            }
            if (GUILayout.Button("Ok!"))
            {
            	// The mute toggle changes only the stored flag; the listener volume is set to 0 or
            	// 1 here, when the panel is closed with Ok.
            	if(GameManager.instance.isMute)
            		AudioListener.volume = 0;
				else
					AudioListener.volume = 1;
                isInOptions = false;
            }
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
        else if (isInCredits)
        {
            GUILayout.BeginArea(new Rect(180, 212, 450, 400));
            GUILayout.Label("Developed by Sam Porter\nstudio.example\n\nTextures from CGTextures.com\n\nSound Effects from FreeSoundProject\nfreesound.org\n\nPlanet Textures from planetpixelemporium.com \n\nExplosion Effect from Unity Detonator by Jordan Reed\n\nMade in Unity");
            GUILayout.EndArea();
        }
        else if (isInChallenge)
        {
            GUILayout.BeginArea(new Rect(180, 212, 400, 300));
            GUILayout.Label("Kongregate API Statistic Integrated!");
            GUILayout.Label("-Finish All Levels");
            GUILayout.Label("-Finish Level 10: Final Frontier without Clicking the mouse and no scratch from asteriod and comets");
            GUILayout.EndArea();
        }

        if (GUI.Button(new Rect(10, Screen.height-40, 350, 30), "Universe Edge 2 is now in development.")){
            Application.OpenURL("http://game-news.example/");
        }
        
    }
    
    void Update ()
    {
        if(isInMenu)
        	if (Input.GetMouseButtonDown(0))
        	{
        		secret ();
        	}
    }
    
    void campaign ()
    {
        
        if (isInMenu)
            isInMenu = false;
        soundInRect2();
        
        // Button positions match the rectangles in soundInRect2; a button moved here needs the
        // same change there, or its hover sound stops.
        if(GUI.Button(new Rect(55, 460, 25, 25), "1")) {
            showLevelDescription(0);
        }
        else if(GUI.Button(new Rect(113, 410, 25, 25), "2")){
            showLevelDescription(1);
        }
        else if (GUI.Button(new Rect(165, 380, 25, 25), "3")){
            showLevelDescription(2);
        }
        else if (GUI.Button(new Rect(280, 380, 25, 25),"4")){
            showLevelDescription(3);
        }
        else if (GUI.Button(new Rect(350, 420, 25, 25), "5")){
            showLevelDescription(4);
        }
        else if (GUI.Button(new Rect(430, 420, 25, 25), "6")){
            showLevelDescription(5);
        }
        else if (GUI.Button(new Rect(520, 390, 25, 25), "7")){
            showLevelDescription(6);
        }
        else if (GUI.Button(new Rect(645, 405, 25, 25), "8")){
            showLevelDescription(7);
        }
        else if (GUI.Button(new Rect(720, 405, 25, 25), "9")){
            showLevelDescription(8);
        }
        else if (GUI.Button(new Rect(773, 430, 25, 25), "10")){
            showLevelDescription(9);
        }
        else if (GUI.Button(new Rect(630, 20, 165, 25), "Back to Main Menu"))
        {
            isInCampaign = false;
            levelSelect.SetActiveRecursively(false);
            chooseALevel.SetActiveRecursively(false);
            warning.SetActiveRecursively(false);
            developed.SetActiveRecursively(true);
            // 99 matches no slot, so every title and description is hidden before returning to the
            // menu.
            showLevelDescription(99);
            levelSelection = 99;
            isInMenu = true;
        }

        // pm_levelCap is the count of levels open to the player; for example, with a cap of 3,
        // levels 0 to 2 get the Launch button, and picking button "4" (index 3) falls to the
        // branch below and shows the locked message.
        if (levelSelection >= 0 && levelSelection < PlayerManager.instance.pm_levelCap)
        {
            if (GUI.Button(new Rect(630, 308, 150, 23), "Launch Mission"))
            {
                GameManager.instance.isInBuildMode = false;
                loadLevel(levelSelection);
            }
            // The ship screen is offered only once the cap is above 1, that is, once more than the
            // first level is open.
            if (PlayerManager.instance.pm_levelCap > 1)
            {
                if (GUI.Button(new Rect(470, 308, 150, 23), "My SpaceShip"))
                {
                	// Build mode is set before the scene load so the loaded scene can read which
                	// mode it was opened in.
                	GameManager.instance.isInBuildMode = true;
                    Application.LoadLevel(2);
                }
            }
           
        }
        else if (levelSelection < 10 && levelSelection >= PlayerManager.instance.pm_levelCap)
        {
            GUI.Label(new Rect(560,310, 250, 23), "Must finish prior level first!");
        }
        
    }
    
    void showLevelDescription(int levelID)
    {
        // Shows the panel at levelID and hides every other one, recording the selection only on a
        // match; an index outside the array hides all panels and leaves levelSelection unchanged.
        for (int i=0; i<levelTitles.Length;i++)
        {
            if (i == levelID)
            {
                levelTitles[i].SetActiveRecursively(true);
                levelDesc[i].SetActiveRecursively(true);
                levelSelection = i;
            }
            else
            {
                levelTitles[i].SetActiveRecursively(false);
                levelDesc[i].SetActiveRecursively(false);
            }
        }
    }
    
    void loadLevel (int levelID)
    {
        // The index is stored on the game manager before the load, which is how the game scene
        // learns which level to build.
        GameManager.instance.levelSelected = levelID;
        Application.LoadLevel(1);
    }
    
    void challenge ()
    {
        
    }
    
    void credits ()
    {
        
    }
    
    void soundInRect()
    {
        // Input.mousePosition counts y from the bottom, GUI rectangles from the top, so y is
        // flipped; with a 600-pixel screen and mouse y 480, the GUI y is 120, inside the Campaign
        // button's 110 to 145 band.
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        // Covers the Campaign, Challenges and Options button rectangles.
        if (new Rect(50,110,100,35).Contains(mousePos) || new Rect(50,161,100,35).Contains(mousePos) || new Rect(50,212,100,35).Contains(mousePos))
        {
            if (!justSounded)
            {
                justSounded = true;
                // Skips playing if the clip is still going, so quick hovers across buttons do not
                // restart it.
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
                
            }
        }
        else
        {
            justSounded = false;
        }
    }
    
    /// <summary>
    /// Same hover logic as soundInRect, but over the ten level-map buttons drawn in campaign.
    /// </summary>
    void soundInRect2()
    {
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        if (new Rect(55,460,25,25).Contains(mousePos) || new Rect(113,410,25,25).Contains(mousePos) || new Rect(165,380,25,25).Contains(mousePos)
            || new Rect(280,380,25,25).Contains(mousePos) || new Rect(350,420,25,25).Contains(mousePos) || new Rect(430,420,25,25).Contains(mousePos)
            || new Rect(520,390,25,25).Contains(mousePos) || new Rect(645,405,25,25).Contains(mousePos) || new Rect(720,405,25,25).Contains(mousePos)
            || new Rect(773,430,25,25).Contains(mousePos))
        {
            if (!justSounded)
            {
                justSounded = true;
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
            }
        }
        else
        {
            justSounded = false;
        }
    }
    
    
    void secret () //secret mushroom
    {
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        // A 4 by 4 pixel spot in GUI coordinates; each click inside it spawns a new mushroom at
        // the fixed world position, with no limit on how many.
        if (new Rect(690,200,4,4).Contains(mousePos))
        {
            Instantiate(mushroom, new Vector3(344.1112f,94.39248f,941.6566f), Quaternion.identity);
            
        }
    }
    
    void makeDescriptions()
    {
        // Each levelDesc object must carry a GUIText component, and the text is filled in before
        // Start hides the objects.
        levelDesc[0].GetComponent<GUIText>().text = "It's now the new dawn of discovery, a space adventure ahead of you\n and many others. Be one of the first to reach the outer solar system.\n You'll be aboard your small spaceship, equipped with advanced technologies\n to make it through obstacles. Become a part of the space colonization\n age, leaving Earth toward Venus as your first space travel.";
        levelDesc[1].GetComponent<GUIText>().text = "You're now quite familiar what would be the kind of obstacles you're \nheading to. Leaving Venus, you are now bound to Mercury. Different\n kinds of Asteriod will now be encountered, you may now modify your ship\n to prepare for what's ahead.";
        levelDesc[2].GetComponent<GUIText>().text = "The Sun might look as innocent as a lemon, but beware, as we all know\n it is very dangerous getting near it. We must be fast! and \n and well defended on different sides.";
        levelDesc[3].GetComponent<GUIText>().text = "You're now passing through Mars. . as you pass by, something really \n unexpected is happening. Olympus Mons, the largest volcano in the Solar\n System, has been awaken from its extinction. It should be a good scenic \n view.";
        levelDesc[4].GetComponent<GUIText>().text = "You've made it through the inner solar system. you must now go through\n the boundery which is an asteroid belt. obviously there will\n be a lot of asteroids, but that's not it. this is also the territory of the\n 1st dwarf planet, Ceres. wish that it wont cross your path. .";
        levelDesc[5].GetComponent<GUIText>().text = "A giant storm is happening now on the giant planet, its 63 satellites are \n now in rage and causing some gravitation anomality. .";
        levelDesc[6].GetComponent<GUIText>().text = "Going through the rings of saturn, with asteroids orbiting it.";
        levelDesc[7].GetComponent<GUIText>().text = "You've decided to pass through between the twin planets, this area has an abnormal gravitation\n because of the two planet's gravity.";
        levelDesc[8].GetComponent<GUIText>().text = "Pluto, the last planet, before, but now it's a dwarf planet. \n It is very disappointed, but you have to go through, and you'll reach the final frontier.";
        levelDesc[9].GetComponent<GUIText>().text = "You are now going through the Kuiper's Belt, a much larger asteriod belt";
    }
}
