// Scenes 0-2 of the example host: the menu with _MainMain (kept across loads) and its managers, the mission
// and build mode; prefabs: the first-person player, every type of equipment and a hull block. Art is blank.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Returns the layer index for a name; the code uses it directly for GameObject.layer, and
    /// shifts 1 by it to build layer masks.
    /// </summary>
    static int Layer(string name) => LayerMask.NameToLayer(name);

    /// <summary>
    /// Instantiates a named prefab as a child of parent and places it relative to that parent.
    /// </summary>
    static GameObject Child(string name, GameObject parent, Vector3 at)
    {
        GameObject child = Host.Prefab(name, parent.transform);
        child.transform.localPosition = at;
        return child;
    }

    /// <summary>
    /// Makes a plain GameObject under parent that holds a GUIText with the given starting text.
    /// </summary>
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
        // Each scene that calls this gets its own GUIManager, which GUIManager.instance finds
        // through FindObjectOfType.
        GUIManager gm = new GameObject("GUIManager").AddComponent<GUIManager>();
        // The array index is the text's id in GUIManager.guiTexts, so the ten strings must keep
        // this order; the sixth is empty because showError writes messages into it at run time.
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

    /// <summary>
    /// Builds the first-person player prefab that Menu stores in GameManager.FPS and Build copies
    /// into its scene; its camera child sits at the player's own origin, tagged MainCamera.
    /// </summary>
    static GameObject FPSPlayer()
    {
        GameObject fps = Host.Prefab("FPS");
        fps.tag = "Player";
        fps.AddComponent<CharacterController>();
        fps.AddComponent<MouseLook>();
        // PlayerInteract gets a mask with only the EquipmentLayer bit set, the same layer
        // Equipment puts every piece on.
        fps.AddComponent<PlayerInteract>().EquipmentLayer = 1 << Layer("EquipmentLayer");
        Child("Main Camera", fps, Vector3.zero).AddComponent<Camera>().tag = "MainCamera";
        return fps;
    }

    /// <summary>
    /// Every piece gets the Equipment tag, the EquipmentLayer and a 0.4 sphere collider. With null
    /// stats it stops there, so the HyperSleep pod has no Upgradable or OnOff. For the rest, the
    /// three arrays pair by index: Booster's "Speed" starts at 1 with 0.3 per level, and upCost is
    /// 1.
    /// </summary>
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
        // Adds an Animation holding one empty one-second clip under the given name.
        anim.AddClip(new AnimationClip { length = 1 }, name);
        return anim;
    }

    /// <summary>
    /// Adds an AudioSource whose clip is an empty one-second AudioClip.
    /// </summary>
    static void Sound(GameObject g) => g.AddComponent<AudioSource>().clip = new AudioClip { length = 1 };

    // A mounted gun's handle, turned by the mouse, with the gun's camera on it.
    static GameObject Handle(GameObject gun, out GameObject cam)
    {
        GameObject handle = Child("Handle", gun, new Vector3(0, 0.3f, 0));
        handle.AddComponent<MouseLook>();
        cam = Child("Cam", handle, new Vector3(0, 0.2f, -0.3f));
        cam.AddComponent<Camera>().tag = "MainCamera";
        return handle;
    }

    static GameObject[] StarterEquipment()
    {
        LayerMask meteors = 1 << Layer("Meteor");

        GameObject pod = Equipment("HyperSleep", null, null, null);
        pod.AddComponent<HyperSleep>();
        Clip(pod, "HyperSleepOpen");
        Sound(pod);

        GameObject mb = Equipment("MeteorBlaster", new[] { "Fire Range", "Fire Rate", "Fire Power", "Reaction Speed" },
            new[] { 350, 0.75f, 20, 4 }, new[] { 75, 0.06f, 5, 1.2f });
        MeteorBlaster blaster = mb.AddComponent<MeteorBlaster>();
        GameObject handle = Handle(mb, out blaster.Cam);
        blaster.handle = handle.transform;
        blaster.leftTip = Child("LeftTip", handle, new Vector3(-0.2f, 0, 0.5f)).transform;
        blaster.rightTip = Child("RightTip", handle, new Vector3(0.2f, 0, 0.5f)).transform;
        blaster.mainTip = Child("MainTip", handle, new Vector3(0, 0, 0.5f)).transform;
        // The bullet and spark prefabs made here are reused by the Gatling42Barrel in
        // MoreEquipment.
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
        // This integration line prefab is also handed to the Directron in MoreEquipment.
        scan.IntegrationLine = Host.Prefab("IntegrationLine");
        scan.IntegrationLine.AddComponent<LineRenderer>();
        scan.laymask = meteors;
        Clip(scanTron, "ScanTron");

        GameObject booster = Equipment("Booster", new[] { "Capacity", "Speed" }, new[] { 200, 1f }, new[] { 20, 0.3f });
        booster.AddComponent<Booster>().particle = Child("Particle", booster, new Vector3(0, 0, -0.5f));
        Sound(booster);

        // Menu reads index 1 as the MeteorBlaster and index 2 as the ScanTron, so this order must
        // hold.
        return new[] { pod, mb, scanTron, booster };
    }

    // Every other type that a saved ship may hold. The guns fire the blaster's bullet and spark, the Directron draws
    // the ScanTron's integration line. What picks a target casts at the Meteor layer only, so it hits a comet's
    // child; what must reach a comet's root (its Comet) takes the Comet layer too.
    static GameObject[] MoreEquipment(MeteorBlaster blaster, ScanTron scan)
    {
        LayerMask meteors = 1 << Layer("Meteor"), meteorsAndComets = meteors | 1 << Layer("Comet");
        // Grandma68, Artillery01 and Artillery03 all share this one blast prefab as their
        // explosion.
        GameObject blast = Host.Prefab("Blast");

        GameObject directron = Equipment("Directron", new[] { "Scan Radius", "Scan Rate", "Scan Range" }, new[] { 5, 2f, 400 },
            new[] { 2, 0.1f, 100 });
        Directron dir = directron.AddComponent<Directron>();
        dir.IntegrationLine = scan.IntegrationLine;
        dir.laymask = meteors;
        Clip(directron, "Directron");

        GameObject gatling = Equipment("Gatling42Barrel", new[] { "Fire Power", "Fire Rate", "Fire Range" }, new[] { 3, 0.11f, 500 },
            new[] { 2, 0.01f, 150 });
        Gatling42Barrel gun = gatling.AddComponent<Gatling42Barrel>();
        GameObject handle = Handle(gatling, out gun.Cam);
        gun.barrel = Child("Barrel", handle, Vector3.zero).transform;
        gun.tip = Child("Tip", handle, new Vector3(0, 0, 0.5f)).transform;
        gun.projectile = blaster.projectile;
        gun.spark = blaster.spark;
        gun.SphereCastLayer = meteors;
        gun.audios = new[] { new AudioClip { length = 1 }, new AudioClip { length = 1 } };
        gatling.AddComponent<AudioSource>();

        GameObject grandma = Equipment("Grandma68", new[] { "Fire Range", "Fire Rate", "Fire Power", "Blast Radius" },
            new[] { 1000, 5f, 400, 15 }, new[] { 100, 0.2f, 35, 5 });
        Grandma68 mortar = grandma.AddComponent<Grandma68>();
        // The tip is made on the handle that Handle returns, so it turns with the handle and
        // camera.
        mortar.tip = Child("Tip", Handle(grandma, out mortar.Cam), new Vector3(0, 0, 0.5f)).transform;
        mortar.SphereCastLayer = meteors;
        mortar.MeteorLayer = meteorsAndComets;
        mortar.explosion = blast;
        Sound(grandma);

        GameObject lazer = Equipment("Lazer", new[] { "Fire Range", "Fire Rate", "Fire Power" }, new[] { 350, 2f, 20 }, new[] { 175, 0.15f, 10 });
        Lazer laser = lazer.AddComponent<Lazer>();
        laser.tip = Child("Tip", lazer, new Vector3(0, 0.3f, 0)).transform;
        // SuperTip is a child of the tip, half a unit further along its local z.
        laser.superTip = Child("SuperTip", laser.tip.gameObject, new Vector3(0, 0, 0.5f)).transform;
        GameObject beam = Host.Prefab("LaserBeam");
        beam.AddComponent<LineRenderer>();
        beam.AddComponent<LaserBeam>();
        laser.projectile = beam.transform;
        laser.laymask = meteors;

        GameObject art1 = Equipment("Artillery01", new[] { "Fire Range", "Fire Rate", "Fire Power", "Reaction Speed", "Blast Radius" },
            new[] { 300, 1.5f, 25, 5, 5 }, new[] { 150, 0.1f, 7, 2, 2 });
        Artillery01 one = art1.AddComponent<Artillery01>();
        one.Gun = Child("Gun", art1, new Vector3(0, 0.3f, 0)).transform;
        one.smoke = one.Gun.gameObject.AddComponent<ParticleEmitter>();
        one.explosion = blast;
        one.SphereCastLayer = meteors;
        one.MeteorLayer = meteorsAndComets;
        Sound(art1);

        GameObject art3 = Equipment("Artillery03", new[] { "Fire Range", "Fire Rate", "Fire Power", "Reaction Speed", "Blast Radius", "Accuracy" },
            new[] { 500, 0.9f, 3, 5, 1, 15 }, new[] { 120, 0.08f, 2, 1, 1, 0.3f });
        Artillery03 three = art3.AddComponent<Artillery03>();
        three.Gun = Child("Gun", art3, new Vector3(0, 0.3f, 0)).transform;
        // Artillery03 gets four smoke emitters, all at the same point half a unit in front of its
        // gun.
        three.smoke = new ParticleEmitter[4];
        for (int i = 0; i < 4; i++)
            three.smoke[i] = Child("Smoke " + i, three.Gun.gameObject, new Vector3(0, 0, 0.5f)).AddComponent<ParticleEmitter>();
        three.explosion = blast;
        three.SphereCastLayer = meteors;
        three.MeteorLayer = meteorsAndComets;
        Sound(art3);

        GameObject detector = Equipment("CometDetector", new[] { "Scan Radius", "Scan Rate" }, new[] { 500, 2f }, new[] { 200, 0.1f });
        detector.AddComponent<CometDetector>().MeteorLayer = meteorsAndComets;
        Sound(detector);

        // These are appended after the starter pieces and take indices 4 to 10 in
        // ShipBuilder.equipments: Directron 4, Gatling42Barrel 5, Grandma68 6, Lazer 7,
        // Artillery01 8, Artillery03 9, CometDetector 10.
        return new[] { directron, gatling, grandma, lazer, art1, art3, detector };
    }

    public static void Menu()
    {
        // GUIManager.instance and PlayerManager.instance fall back to adding themselves to the
        // object found at "/_MainMain", so this root name matters.
        GameObject mainMain = new GameObject("_MainMain");
        mainMain.AddComponent<GameManager>().FPS = FPSPlayer();
        mainMain.AddComponent<PlayerManager>();
        mainMain.AddComponent<SceneBuilder>();
        ShipBuilder ships = mainMain.AddComponent<ShipBuilder>();
        // The hull block is tagged Player, which Comet's trigger treats as the ship; it sits on
        // ShipLayer with a 0.5 sphere collider.
        ships.hullBlock = Host.Prefab("Block");
        ships.hullBlock.tag = "Player";
        ships.hullBlock.layer = Layer("ShipLayer");
        ships.hullBlock.AddComponent<SphereCollider>().radius = 0.5f;
        GameObject[] starter = StarterEquipment();
        // Eleven pieces in all: pod, blaster, ScanTron and Booster at 0 to 3, then MoreEquipment's
        // seven, which borrow the blaster's bullet and spark and the ScanTron's line.
        ships.equipments = starter.Concat(MoreEquipment(starter[1].GetComponent<MeteorBlaster>(), starter[2].GetComponent<ScanTron>())).ToArray();
        mainMain.AddComponent<MeteorManager>();
        mainMain.AddComponent<CometManager>();
        mainMain.AddComponent<StatWatcher>();
        // SpacePrefabs looks up MeteorManager and CometManager with GetComponent, so both must be
        // added before this call.
        SpacePrefabs(mainMain);

        GameObject menuGO = new GameObject("Menu");
        menuGO.AddComponent<AudioSource>();
        Menu menu = menuGO.AddComponent<Menu>();
        // Menu's levelTitles and levelDesc are indexed here without being assigned, so they must
        // already hold at least ten slots. Titles read "Level 1" to "Level 10" and descriptions
        // start empty.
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
        // This copies the FPS prefab that Menu stores in GameManager, so scene 0 must have loaded
        // earlier in the process; the copy is placed half a unit above the origin.
        Object.Instantiate(GameManager.instance.FPS, new Vector3(0, 0.5f, 0), Quaternion.identity);
        GUITexts(true);
    }
}
