/*
 * Runs a level session and its pause options from one persistent object. Awake caches the builder
 * and manager components that sit on the same object. beginLevel then builds the scene, waits for
 * the player's ship to finish building, starts the meteor and comet managers, and attaches the
 * first-person player and a ShipManager to the ship. The settings fields (sensitivities and mute)
 * are changed by the Escape pause panel in OnGUI and are kept across scene loads together with the
 * object.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
    public GameObject FPSPlayer;
    public int levelSelected;
    public bool isInBuildMode;
    public GameObject FPS;
    public bool isMute;

    ShipBuilder shipBuilder;
    SceneBuilder sceneBuilder;
    MeteorManager meteorManager;
    CometManager cometManager;
    
    bool showMainMenu;
   
    public GameObject playerParent;

    public ShipManager shipManager;

    public float normalViewSensitivity = 5.0f;
    public float zoomViewSensitivity = 1.0f;

    public static GameManager g_Instance = null;
    /// <summary>
    /// Looks for an existing GameManager first; only if none is found does it add one to the root
    /// object named "_MainMain", and it caches the result for later calls.
    /// </summary>
    public static GameManager instance {
        get {
            if (g_Instance == null) {
                g_Instance = FindObjectOfType(typeof(GameManager)) as GameManager;
            }
            if (g_Instance == null) {
                GameObject obj = GameObject.Find("/_MainMain");
                g_Instance = obj.AddComponent(typeof(GameManager)) as GameManager;
            }
            return g_Instance;
        }
    }

    //SINGLETON enforcement
    void OnApplicationQuit(){
        g_Instance = null;
    }

    void Awake() {
        // An instance created more than two seconds into play is destroyed, so the one created at
        // startup is the one that stays.
        if (Time.time > 2) {
            Destroy(gameObject);   
        }
        DontDestroyOnLoad(gameObject);

        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("ShipLayer"), LayerMask.NameToLayer("EquipmentLayer"), true);
        
        shipBuilder = gameObject.GetComponent<ShipBuilder>();
        meteorManager = gameObject.GetComponent<MeteorManager>();
        sceneBuilder = gameObject.GetComponent<SceneBuilder>();
        cometManager = gameObject.GetComponent<CometManager>();
    }
    
    /// <summary>
    /// The order matters here. The ship must be built under playerParent before addShipComponents
    /// searches "/Player/...", and the yield holds this coroutine until the build coroutine
    /// finishes.
    /// </summary>
    public IEnumerator beginLevel(int levelID) {
        // This object is created at the scene root with the name "Player", which is the first step
        // of the path that addShipComponents looks up.
        playerParent = new GameObject("Player");

        sceneBuilder.initialize(levelID);
        yield return StartCoroutine(shipBuilder.buildShipPlayerPref(playerParent, SceneBuilder.spawnPoint, PlayerManager.instance.pm_username));


        meteorManager.initialize(levelID);
        cometManager.initialize(levelID);
       

        addShipComponents();

        // Every hint starts its own coroutine immediately. Each hint gets a different second
        // argument, rising from 4 to 65 for level 0 and from 4 to 35 for level 1.
        if (levelID == 0) {
            StartCoroutine(GUIManager.instance.showError("Approach the Asteroid Blaster, and press E to use it", 4.0f));
            StartCoroutine(GUIManager.instance.showError("While mounted, LeftClick to shoot and RightClick to zoom.", 10.0f));

            StartCoroutine(GUIManager.instance.showError("You gain SpaceRocks by shooting an Asteroid.", 16.0f));
            StartCoroutine(GUIManager.instance.showError("Now Turn On the Scantron behind you, the one the looks like a radar dish.", 25.0f));
            StartCoroutine(GUIManager.instance.showError("It will control the Asteroid Blaster that's integrated into it.", 35.0f));

            StartCoroutine(GUIManager.instance.showError("SpaceRocks can be used to buy new Equipments after you finish this level.", 55.0f));
            StartCoroutine(GUIManager.instance.showError("The top bar shows your ship's HP, SpaceRocks, UpgradePoints, and Ship Speed.", 65.0f));
        } else if (levelID == 1) {
            StartCoroutine(GUIManager.instance.showError("Blue Asteroids will give you an UpgradePoints when you shoot them", 4.0f));
            StartCoroutine(GUIManager.instance.showError("Red Asteroids are much harder and stronger, but gives more SpaceRocks", 20.0f));
            StartCoroutine(GUIManager.instance.showError("Green Asteroids replenish your Ship's HP when shot down.", 35.0f));
        }
    }

    public void addShipComponents() {
        Debug.Log("Adding Ship Components!");
        
        // The HyperSleep component inside "Cannon Group 0" gives the cockpit position that the
        // first-person player is spawned from.
        Vector3 cockCenter = GameObject.Find("/Player/Cannon Group 0").GetComponentInChildren<HyperSleep>().gameObject.transform.position;
        // The player is spawned 0.5 above the cockpit point and 0.127 behind it on z. For example,
        // a cockpit at (0, 1, 2) gives a spawn point of (0, 1.5, 1.873).
        GameObject FPSspawned = (GameObject)Instantiate(FPS, new Vector3(cockCenter.x, cockCenter.y + 0.5f, cockCenter.z - 0.127f), Quaternion.identity);
        // Making the player a child of the ship means it moves along with the ship.
        FPSspawned.transform.parent = playerParent.transform;
        FPSPlayer = FPSspawned;
        playerParent.AddComponent("ShipManager");
        
        shipManager = playerParent.GetComponent<ShipManager>();
        
        
        
        // The ship manager is initialised before lane movement is started.
        shipManager.initShipManager();
        shipManager.initLaneMovement();
        // Mute is applied again here because a new level may have a new audio setup.
        if (isMute) {
            AudioListener.volume = 0;
        }
    }

    void Update() {
        // Escape toggles the pause panel only outside build mode, so it does nothing while
        // building.
        if (!isInBuildMode) {
            if (Input.GetKeyDown(KeyCode.Escape)) { 
                if (showMainMenu) {
                    showMainMenu = false;
                } else {
                    showMainMenu = true;
                }
            }
        }
    }
    // However the mission ends, the pause panel closes with it.
    void OnLevelWasLoaded(int level) {
        showMainMenu = false;
    }

    /// <summary>
    /// Because the object persists across scene loads, this flag stays false after the first build
    /// session, and the build hints appear only once per run.
    /// </summary>
    bool firstTimer = true;
    void OnGUI() {
        if (!isInBuildMode) {
            if (showMainMenu) {
                GUILayout.BeginArea(new Rect(180, 212, 400, 300));
                GUILayout.BeginVertical();
                GUILayout.BeginHorizontal();
                // F0 rounds the value to a whole number for display, so a slider value of 5.6 is
                // shown as "6".
                GUILayout.Label("Normal View Mouse Sensitivity: " + normalViewSensitivity.ToString("F0"));
                normalViewSensitivity = GUILayout.HorizontalSlider(normalViewSensitivity, 1f, 20f);
                GUILayout.EndHorizontal();
                
                GUILayout.BeginHorizontal();
                GUILayout.Label("Zoom View Mouse Sensitivity: " + zoomViewSensitivity.ToString("F0"));
                zoomViewSensitivity = GUILayout.HorizontalSlider(zoomViewSensitivity, 1f, 20f);
                GUILayout.EndHorizontal();

                // Toggling mute here does not change the volume yet. The new setting takes effect
                // only when Ok is pressed.
                isMute = GUILayout.Toggle(isMute, "Mute Sound");

                if (GUILayout.Button("Ok!")) {
                    if (isMute) {
                        AudioListener.volume = 0;
                    } else {
                        AudioListener.volume = 1;
                    }

                    showMainMenu = false;
                }else if (GUILayout.Button("Retreat!")) {
                    PlayerManager.instance.pm_saveData();
                    Application.LoadLevel(0);
                }
                GUILayout.EndVertical();

                GUILayout.EndArea();
            }
        } else if (isInBuildMode && firstTimer) {
            firstTimer = false;
            StartCoroutine(GUIManager.instance.showError("Hold Q to show the mouse cursor.", 4.0f));
            StartCoroutine(GUIManager.instance.showError("Click the 'Builder' tab below, you can choose the block shapes you want on the right side. ", 10.0f));
            StartCoroutine(GUIManager.instance.showError("Left side let's you change color, textures.", 20.0f));
            StartCoroutine(GUIManager.instance.showError("Try left clicking within the bound to create the block.", 30.0f));
            StartCoroutine(GUIManager.instance.showError("right click on a block to delete it.", 40.0f));
            StartCoroutine(GUIManager.instance.showError("Click the 'Equipment' tab below, point at any equipment, then press R to see their stats. ", 55.0f));
        }
    }

}
