// Scenes 0-2 of the example host: the menu with _MainMain (kept across loads) and its managers, the mission
// and build mode; prefabs: the first-person player, the starter equipment and a hull block. Art is blank.
using UnityEngine;

public static partial class Scenes
{
    static int Layer(string name) => LayerMask.NameToLayer(name);

    static GameObject Child(string name, GameObject parent, Vector3 at)
    {
        GameObject child = Host.Prefab(name, parent.transform);
        child.transform.localPosition = at;
        return child;
    }

    static GameObject Text(string name, Transform parent, string text)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.AddComponent<GUIText>().text = text;
        return g;
    }

    // The numbered on-screen texts: 0 HP, 1 SpaceRocks, 4 UpgradePoints and 9 speed on the top bar (shown in a
    // mission), 5 messages, 2 the "Press E" prompt, 3 and 8 mounted help, 6 the upgrade hint (shown in build mode),
    // 7 the comet warning.
    static void GUITexts(bool build)
    {
        GUIManager gm = new GameObject("GUIManager").AddComponent<GUIManager>();
        string[] texts = { "HP: 100", "SpaceRocks: 0", "Press E to use", "LeftClick to shoot, RightClick to zoom, E to leave",
            "UpgradePoints: 0", "", "Point at an equipment and press R to see its stats", "WARNING! Comet approaching!",
            "LeftClick to fire, RightClick to zoom, E to leave", "Speed: 0" };
        gm.guiTexts = new GUIText[10];
        for (int i = 0; i < 10; i++)
        {
            gm.guiTexts[i] = Text("GUIText " + i, gm.transform, texts[i]).GetComponent<GUIText>();
            gm.guiTexts[i].enabled = build ? i == 6 : i == 0 || i == 1 || i == 4 || i == 9;
        }
    }

    static GameObject FPSPlayer()
    {
        GameObject fps = Host.Prefab("FPS");
        fps.tag = "Player";
        fps.AddComponent<CharacterController>();
        fps.AddComponent<MouseLook>();
        fps.AddComponent<PlayerInteract>().EquipmentLayer = 1 << Layer("EquipmentLayer");
        Child("Main Camera", fps, Vector3.zero).AddComponent<Camera>().tag = "MainCamera";
        return fps;
    }

    static GameObject Equipment(string name, string[] stats, float[] initial, float[] perLevel)
    {
        GameObject eq = Host.Prefab(name);
        eq.tag = "Equipment";
        eq.layer = Layer("EquipmentLayer");
        eq.AddComponent<SphereCollider>().radius = 0.4f;
        if (stats == null)
            return eq;
        Upgradable up = eq.AddComponent<Upgradable>();
        up.functionLevelAddName = "addLevel";
        up.attributeName = stats;
        up.attributeInitial = initial;
        up.attributePerLevel = perLevel;
        up.upCost = 1;
        eq.AddComponent<OnOff>();
        return eq;
    }

    static Animation Clip(GameObject g, string name)
    {
        Animation anim = g.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = 1 }, name);
        return anim;
    }

    static GameObject[] StarterEquipment()
    {
        LayerMask meteors = 1 << Layer("Meteor");

        GameObject pod = Equipment("HyperSleep", null, null, null);
        pod.AddComponent<HyperSleep>();
        Clip(pod, "HyperSleepOpen");
        pod.AddComponent<AudioSource>().clip = new AudioClip { length = 1 };

        GameObject mb = Equipment("MeteorBlaster", new[] { "Fire Range", "Fire Rate", "Fire Power", "Reaction Speed" },
            new[] { 350, 0.75f, 20, 4 }, new[] { 75, 0.06f, 5, 1.2f });
        MeteorBlaster blaster = mb.AddComponent<MeteorBlaster>();
        GameObject handle = Child("Handle", mb, new Vector3(0, 0.3f, 0));
        handle.AddComponent<MouseLook>();
        blaster.handle = handle.transform;
        blaster.Cam = Child("Cam", handle, new Vector3(0, 0.2f, -0.3f));
        blaster.Cam.AddComponent<Camera>().tag = "MainCamera";
        blaster.leftTip = Child("LeftTip", handle, new Vector3(-0.2f, 0, 0.5f)).transform;
        blaster.rightTip = Child("RightTip", handle, new Vector3(0.2f, 0, 0.5f)).transform;
        blaster.mainTip = Child("MainTip", handle, new Vector3(0, 0, 0.5f)).transform;
        GameObject bullet = Host.Prefab("Bullet");
        bullet.AddComponent<TestRigidBullets>();
        blaster.projectile = bullet.transform;
        blaster.spark = Host.Prefab("Spark").transform;
        blaster.SphereCastLayer = meteors;
        Clip(mb, "MeteorBlaster");
        mb.AddComponent<AudioSource>();
        mb.AddComponent<aiIntegratable>().functionEngage = "mb_Engage";

        GameObject scanTron = Equipment("ScanTron", new[] { "Scan Radius", "Scan Rate" }, new[] { 200, 2f }, new[] { 75, 0.1f });
        ScanTron scan = scanTron.AddComponent<ScanTron>();
        scan.IntegrationLine = Host.Prefab("IntegrationLine");
        scan.IntegrationLine.AddComponent<LineRenderer>();
        scan.laymask = meteors;
        scanTron.AddComponent<Animation>();

        GameObject booster = Equipment("Booster", new[] { "Capacity", "Speed" }, new[] { 200, 1f }, new[] { 20, 0.3f });
        booster.AddComponent<Booster>().particle = Child("Particle", booster, new Vector3(0, 0, -0.5f));
        booster.AddComponent<AudioSource>();

        return new[] { pod, mb, scanTron, booster };
    }

    public static void Menu()
    {
        GameObject mainMain = new GameObject("_MainMain");
        mainMain.AddComponent<GameManager>().FPS = FPSPlayer();
        mainMain.AddComponent<PlayerManager>();
        mainMain.AddComponent<SceneBuilder>();
        ShipBuilder ships = mainMain.AddComponent<ShipBuilder>();
        ships.hullBlock = Host.Prefab("Block");
        ships.hullBlock.tag = "Player";
        ships.hullBlock.layer = Layer("ShipLayer");
        ships.hullBlock.AddComponent<SphereCollider>().radius = 0.5f;
        ships.equipments = StarterEquipment();
        mainMain.AddComponent<MeteorManager>();
        mainMain.AddComponent<CometManager>();
        mainMain.AddComponent<StatWatcher>();
        SpacePrefabs(mainMain);

        GameObject menuGO = new GameObject("Menu");
        menuGO.AddComponent<AudioSource>();
        Menu menu = menuGO.AddComponent<Menu>();
        for (int i = 0; i < 10; i++)
        {
            menu.levelTitles[i] = Text("Title " + (i + 1), menuGO.transform, "Level " + (i + 1));
            menu.levelDesc[i] = Text("Description " + (i + 1), menuGO.transform, "");
        }
        menu.levelSelect = new GameObject("levelSelect");
        menu.developed = new GameObject("developed");
        menu.chooseALevel = new GameObject("chooseALevel");
        menu.warning = new GameObject("warning");
        menu.mushroom = Host.Prefab("mushroom").transform;
    }

    public static void Mission()
    {
        new GameObject("LevelLoader").AddComponent<LevelLoader>();
        GameObject orbit = new GameObject("FPSOrbit");
        orbit.AddComponent<Camera>();
        orbit.AddComponent<MouseOrbit>();
        orbit.AddComponent<camOrbit>();
        GUITexts(false);
    }

    public static void Build()
    {
        new GameObject("zBuilder").AddComponent<builder>();
        new GameObject("cannonGroup-0").transform.parent = new GameObject("xCannons").transform;
        Object.Instantiate(GameManager.instance.FPS, new Vector3(0, 0.5f, 0), Quaternion.identity);
        GUITexts(true);
    }
}
