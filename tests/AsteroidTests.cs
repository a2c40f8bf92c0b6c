// Asteroids and comets: each level's groups and lanes, spawning odds and counts, rewards, crashes, spawn
// stoppers, comets; each piece of equipment against them, from a saved ship; equipment levels.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class AsteroidTests
{
    static bool Shows(string line) => Host.ScreenText().Contains(line);
    static PlayerManager Player => PlayerManager.instance;
    static int Count(string name) => All<Transform>().Count(t => t.name == name);
    static GameObject Piece(string name) => GameObject.Find("/Player/Cannon Group 0/" + name);
    static T[] All<T>() where T : Object => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    static MeteorManager Meteor => GameManager.instance.GetComponent<MeteorManager>();

    // Level levelID + 1 launched from the menu (or build mode), with the starter ship or the one given.
    static void Mission(int levelID, string ship = null, string button = "Launch Mission")
    {
        // Reset and DeleteAll come first so nothing from an earlier test carries over. The stub
        // PlayerPrefs keep a static table written to a file, so without the clear a ship saved by
        // an earlier test, such as the equipment-level theory, would load here.
        Host.Reset();
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("player01_levelCap", 10);
        if (ship != null)
            PlayerPrefs.SetString("player01_ship", ship);
        // The prefs are written before Host.Load(0), so the loaded menu already sees the level cap
        // and the ship. The script then clicks button levelID + 1, so levelID 0 presses "1".
        Host.Load(0);
        Run($"frames 2\nclick Campaign\nclick {levelID + 1}\nclick {button}\nframes 3");
    }

    // Level 6 has no asteroid groups (its comets come after 20 s): the asteroids are those a test places, in group 0.
    static void Space(string ship = null)
    {
        Mission(5, ship);
        // Rock adds to index 0 of this array, so the array is replaced with one zeroed entry; the
        // counts the tests read then cover only the rocks they placed.
        MeteorManager.AsteriodGroupSpawnCount = new int[1];
    }

    static MeteorChild Rock(Vector3 at, float scale = 2, int type = 0)
    {
        // The cast is needed because Instantiate returns Object; the scale goes on the root, and
        // mc_setup goes on the MeteorChild below it.
        Transform rock = (Transform)Object.Instantiate(Meteor.Asteriods[0], at, Quaternion.identity);
        rock.localScale = Vector3.one * scale;
        MeteorChild mc = rock.GetComponentInChildren<MeteorChild>();
        mc.mc_setup(10, 2, 0, type);
        // The count is raised by hand for a placed rock. CrashingAsteroidsDamageTheShip expects it
        // to fall back to 0 once the rock is destroyed.
        MeteorManager.AsteriodGroupSpawnCount[0]++;
        return mc;
    }

    static Comet PlaceComet(Vector3 at, bool huge = false)
    {
        CometManager comets = GameManager.instance.GetComponent<CometManager>();
        return ((Transform)Object.Instantiate(huge ? comets.HugeAsteroid : comets.Comet, at, Quaternion.identity)).GetComponent<Comet>();
    }

    // A group as MeteorManager makes one: 2-4 in scale, 50 a second along its lane from (0, 50, 100) to (0, 50, 200).
    static AsteriodGroup Group(int id, bool looped, float delay, int parts, int normal, int living, int upgrade)
    {
        AsteriodGroup ag = new GameObject("AsteriodGroup " + id).AddComponent<AsteriodGroup>();
        ag.setup(2, 4, delay, parts, id, 50, 1, 0, 0, looped, false, ag.transform, Meteor);
        ag.setup2(normal, living, upgrade, 100);
        ag.ag_pathStraight2(new Vector3(0, 50, 100), new Vector3(0, 50, 200));
        return ag;
    }

    /// <summary>
    /// After 3.1 s each level's groups must have the listed child counts, in order: level 6 has
    /// none and level 10 has ten of 120. The last lane point must hang under the last group, and
    /// the number of rocks must equal the groups' counted spawns, with some rocks on every level
    /// but 6.
    /// </summary>
    [Fact]
    public void EachLevelLaysItsLanesAndStartsItsGroups()
    {
        string[] lanes = { "4", "4,4,4", "4", "4,4,4,4,4", "6,6,6", "", "34,101,67,67,67,67,67", "2,2,2,2,4,4,8,2,2,2,2,2,2,2", "4,2",
            string.Join(",", Enumerable.Repeat(120, 10)) };
        for (int level = 0; level < 10; level++)
        {
            Mission(level);
            Run("wait 3.1");
            AsteriodGroup[] groups = All<AsteriodGroup>();
            Assert.Equal(lanes[level], string.Join(",", groups.Select(g => g.transform.childCount)));
            if (level != 5)
                Assert.Equal(groups.Last().transform, MeteorManager.universalAsteriodLane.Last().Last().parent);
            Assert.Equal(level == 5 ? 0 : MeteorManager.AsteriodGroupSpawnCount.Sum(), Count("Rock"));
            Assert.Equal(level != 5, Count("Rock") > 0);
        }
    }

    [Fact]
    public void AsteroidsRunTheirLaneThenRestartOrLoop()
    {
        Space();
        // Two groups this time, so the count array needs two entries.
        MeteorManager.AsteriodGroupSpawnCount = new int[2];
        AsteriodGroup restart = Group(0, false, 10, 1, 100, 0, 0), loop = Group(1, true, 10, 1, 100, 0, 0);
        MeteorManager.universalAsteriodLane = new[] { restart.retrievePath(), loop.retrievePath() };
        restart.startSpawning();
        loop.startSpawning();
        Host.Frame();
        // rocks[0] is taken as the restart group's rock and rocks[1] as the looping one's, so the
        // assertions rest on All giving them in the order the groups started.
        Transform[] rocks = All<MeteorParent>().Select(m => m.transform).ToArray();
        // last starts at 100, the lanes' start z, so a rock's first frame never counts as a jump;
        // a drop of more than 20 between frames marks a jump back.
        float[] max = { 0, 0 }, last = { 100, 100 };
        bool[] jumped = { false, false };
        for (int i = 0; i < 150; i++)
        {
            Host.Frame();
            for (int r = 0; r < 2; r++)
            {
                jumped[r] |= rocks[r].position.z < last[r] - 20;
                max[r] = Mathf.Max(max[r], last[r] = rocks[r].position.z);
            }
        }
        Assert.True(max[0] > 190 && max[1] > 190 && rocks[0].position.y == 50);
        // The restart rock jumps back to its lane's start. The looping one turns back with no jump
        // and ends below z 180 after passing 190.
        Assert.True(jumped[0] && !jumped[1] && last[1] < 180);
    }

    [Fact]
    public void GroupsSpawnByTheirOddsWhileFewerThanTheMostAreAlive()
    {
        Space();
        // A fixed seed makes the spawns and the reward odds repeat from run to run.
        Random.seed = 5;
        Player.pm_takeDamage(50);
        AsteriodGroup ag = Group(0, true, 0.02f, 100, 50, 50, 100);
        MeteorManager.universalAsteriodLane = new[] { ag.retrievePath() };
        ag.startSpawning();
        // At one spawn per 0.02 s, 3 s would give 150, so a count held at exactly 100 shows the
        // limit of 100 parts.
        Run("wait 3");
        Assert.Equal(100, MeteorManager.AsteriodGroupSpawnCount[0]);
        MeteorChild[] rocks = All<MeteorChild>();
        Assert.All(rocks, r => Assert.InRange(r.transform.parent.localScale.x, 2, 4));
        foreach (MeteorChild rock in rocks)
            rock.mc_instantDamage(1000);
        Assert.Equal(0, MeteorManager.AsteriodGroupSpawnCount[0]);
        // Destroying 100 rocks gives 35 to 65 upgrade points but no life, so life stays at the 50
        // left by the damage above; the type 1 rock below then adds 4, giving 54.
        Assert.InRange(Player.pm_upgradePoints, 35, 65);
        Assert.Equal(50, Player.pm_life);
        Assert.Equal(100, StatWatcher.ins.totalAsteroidBlasted);
        // Two frames later each destroyed rock has left an explosion, and spawning has started
        // again since none are alive.
        Run("frames 2");
        Assert.Equal(100, Count("Explosion(Clone)"));
        Assert.True(MeteorManager.AsteriodGroupSpawnCount[0] > 0);
        Rock(new Vector3(0, 0, 50), 2, 1).mc_instantDamage(1000);
        Assert.Equal(54, Player.pm_life);
    }

    [Fact]
    public void CrashingAsteroidsDamageTheShip()
    {
        Space();
        // A type 3 rock placed on the blaster crashes within two frames. Life drops by 12 to 88,
        // the damage is counted, the rock is gone with one explosion, and the group count is back
        // to 0.
        Rock(Piece("MeteorBlaster_1_3").transform.position, 2, 3);
        Run("frames 2");
        Assert.Equal(88, Player.pm_life);
        Assert.Equal(12, StatWatcher.ins.totalDamageTaken);
        Assert.Equal(0, MeteorManager.AsteriodGroupSpawnCount[0]);
        Assert.True(Shows("Text: HP: 88") && Count("Rock") == 0 && Count("Explosion(Clone)") == 1);
    }

    [Fact]
    public void SpawnStopperEndsSpawningOnceTheShipPassesIt()
    {
        Mission(1);
        Run("wait 1");
        Assert.True(MeteorManager.AsteriodGroupSpawnCount[0] > 0);
        // After 1 s of spawning the ship is moved to z 101; the count read 1 s later must then
        // stay fixed for 2 s more.
        GameManager.instance.playerParent.transform.position = new Vector3(0, 0, 101);
        Run("wait 1");
        int spawned = MeteorManager.AsteriodGroupSpawnCount[0];
        Run("wait 2");
        Assert.Equal(spawned, MeteorManager.AsteriodGroupSpawnCount[0]);
    }

    /// <summary>
    /// Level 5 (index 4) brings one huge asteroid at 20 s. Level 6 brings a comet starting beyond z
    /// 500 and no huge asteroid.
    /// </summary>
    [Fact]
    public void CometsAndTheHugeAsteroidFlyAtTheShipAndCrash()
    {
        Mission(4);
        Run("wait 20.1");
        Assert.Equal(1, Count("HugeAsteroid(Clone)"));
        Mission(5);
        Run("wait 20.1");
        Transform comet = GameObject.Find("Comet(Clone)").transform;
        float far = comet.position.z;
        Assert.True(far > 500 && Count("HugeAsteroid(Clone)") == 0);
        Run("wait 5");
        // 95 to 101 units over 5 s is 19 to 20.2 units a second toward the ship.
        Assert.InRange(comet.position.z, far - 101, far - 95);
        Run("wait 30");
        // A destroyed object tests false, so this means the comet crashed within the 30 s and took
        // 20 life.
        Assert.False(comet);
        Assert.Equal(80, Player.pm_life);
        Assert.Equal(20, StatWatcher.ins.totalDamageTaken);
    }

    [Fact]
    public void MeteorBlasterMountsFiresZoomsAndUnmounts()
    {
        Space();
        MeteorBlaster blaster = Piece("MeteorBlaster_1_3").GetComponent<MeteorBlaster>();
        Rock(new Vector3(0, 0.8f, 40), 2, 2);
        // The hit on the type 2 rock is worth 60 space rocks and one upgrade point, with one
        // spark.
        Run("key e\nhold mouse 0\nframes 2");
        Assert.Equal(60, Player.pm_spaceRocks);
        Assert.Equal(1, Player.pm_upgradePoints);
        Assert.Equal(1, Count("Spark(Clone)"));
        Comet comet = PlaceComet(new Vector3(0, 0.8f, 150));
        Run("wait 3");
        Assert.False(comet);
        // Shooting down the comet adds 300, giving 360, and makes two blasted in all.
        Assert.Equal(360, Player.pm_spaceRocks);
        Assert.Equal(2, StatWatcher.ins.totalAsteroidBlasted);
        // The first right click zooms to a field of view of 11 with X sensitivity 1. The second
        // right click and e restore 41.81528 and hand control back to the first-person player.
        Run("release mouse 0\nkey mouse 1\nframes 1");
        Assert.Equal(11, blaster.Cam.camera.fieldOfView);
        Assert.Equal(1, blaster.handle.GetComponent<MouseLook>().sensitivityX);
        Run("key mouse 1\nframes 1\nkey e\nframes 1");
        Assert.Equal(41.81528f, blaster.Cam.camera.fieldOfView);
        Assert.True(GameManager.instance.FPSPlayer.activeSelf && !blaster.Cam.activeSelf);
    }

    [Fact]
    public void ScanTronEngagesItsBlasterAndRequestsTargetsAboveOrBelow()
    {
        Space();
        ScanTron scan = Piece("ScanTron_1_3").GetComponent<ScanTron>();
        // below sits 5 under and above sits 5 over. requestTarget(10, 0) returns the lower rock,
        // (-10, 0) the upper one, and (10, -10) neither.
        MeteorChild below = Rock(new Vector3(20, -5, 20)), above = Rock(new Vector3(-20, 5, 20));
        Assert.Equal(below.transform, scan.requestTarget(10, 0));
        Assert.Equal(above.transform, scan.requestTarget(-10, 0));
        Assert.Null(scan.requestTarget(10, -10));
        // Turning the unit on lets it destroy both rocks within 5 s; turning it off again must
        // cancel its pending Activate invoke.
        scan.TurnOnOff();
        Run("wait 5");
        Assert.False(below || above);
        scan.TurnOnOff();
        Assert.False(scan.IsInvoking("Activate"));
    }

    [Fact]
    public void AsteroidBlasterFiringWithACometTooCloseToHitThrowsNothing()
    {
        Space();
        Transform tip = Piece("MeteorBlaster_1_3").GetComponent<MeteorBlaster>().mainTip;
        Run("key e");
        // the tip within the comet's child (2.5 + the cast's 0.5) but not its root (2 + 0.5), after the comet's step
        // too; Run fails on a logged exception
        PlaceComet(tip.position + tip.forward * 2.95f);
        Run("key mouse 0");
    }

    [Fact]
    public void DirectronEngagesItsUnitsAtWhatIsAhead()
    {
        Space("HyperSleep_1_0,0,0,0;MeteorBlaster_1_4,0,0.5,1;Directron_1_4,0,0.5,-1");
        MeteorChild aside = Rock(new Vector3(60, 0, 0)), ahead = Rock(new Vector3(5, 5, 100));
        // Mouse X is held at 12 for one frame and released before e. Within 4 s the rock ahead
        // must be gone while the one 60 to the side remains, and the blaster reports the Directron
        // as its owner.
        Run("axis Mouse X 12\nframes 1\naxis Mouse X 0\nkey e\nwait 4");
        Assert.False(ahead);
        Assert.True(aside);
        Assert.Equal(Piece("Directron_1_4"), Piece("MeteorBlaster_1_4").GetComponent<aiIntegratable>().AiGetOwner());
    }

    [Fact]
    public void GatlingSpinsUpThenFiresAndZoomsWithTheGameSensitivities()
    {
        Space("HyperSleep_1_0,0,0,0;Gatling42Barrel_1_0,0,0.5,1");
        Gatling42Barrel gun = Piece("Gatling42Barrel_1_0").GetComponent<Gatling42Barrel>();
        Comet comet = PlaceComet(gun.tip.position + new Vector3(0, 0, 150));
        // Releasing after 0.5 s, before firing begins, logs "Prepping Cancelled".
        Run("key e\nhold mouse 0\nwait 0.5\nrelease mouse 0\nframes 1");
        Assert.Contains(Host.Log, l => l.StartsWith("Prepping Cancelled"));
        // After 0.9 s of holding again the comet is still unhurt; 0.6 s more brings it to 50 to
        // 95, so firing starts between those two times.
        Run("hold mouse 0\nwait 0.9");
        Assert.Equal(100, comet.life);
        Run("wait 0.6");
        Assert.InRange(comet.life, 50, 95);
        // The zoom takes its Y sensitivity from GameManager's zoomViewSensitivity, set to 3 just
        // before.
        GameManager.instance.zoomViewSensitivity = 3;
        Run("release mouse 0\nkey mouse 1");
        Assert.Equal(3, gun.GetComponentInChildren<MouseLook>().sensitivityY);
        Assert.Equal(11, gun.Cam.camera.fieldOfView);
        Run("key e");
        Assert.True(GameManager.instance.FPSPlayer.activeSelf && !gun.Cam.activeSelf);
    }

    [Fact]
    public void Grandma68BlastsAllAsteroidsAroundWhatItHits()
    {
        Space("HyperSleep_1_0,0,0,0;Grandma68_1_0,0,0.5,1");
        Grandma68 gun = Piece("Grandma68_1_0").GetComponent<Grandma68>();
        Vector3 at = gun.tip.position + new Vector3(0, 0, 200);
        // The first two rocks, of scale 10, are 12 apart, near enough for one shot to destroy
        // both. The third, 60 aside, survives, and exactly one Blast is made.
        MeteorChild hit = Rock(at, 10), near = Rock(at + new Vector3(12, 0, 0), 10), far = Rock(at + new Vector3(60, 0, 0));
        Run("key e\nkey mouse 0");
        Assert.False(hit || near);
        Assert.True(far && Count("Blast(Clone)") == 1);
        Run("key mouse 1");
        Assert.Equal(11, gun.Cam.camera.fieldOfView);
    }

    [Fact]
    public void LazerBeamsAtWhatIsAheadDamagingOverTime()
    {
        Space("HyperSleep_1_0,0,0,0;Lazer_1_0,0,0.5,3");
        Lazer lazer = Piece("Lazer_1_0").GetComponent<Lazer>();
        MeteorChild rock = Rock(lazer.tip.position + new Vector3(0, 0, 100), 10);
        Run("wait 0.2");
        LineRenderer line = lazer.tip.GetComponentInChildren<LineRenderer>();
        // The beam's far end sits on the rock's center 0.2 s in. The rock survives 2.7 s but is
        // gone, with its beam, by 3.9 s.
        Assert.Equal(rock.transform.position, line.positions[1]);
        Run("wait 2.5");
        Assert.True(rock);
        Run("wait 1.2");
        Assert.False(rock || line);
        // The comet 250 ahead must fall within 6 s, bringing the space rocks to 600.
        Comet comet = PlaceComet(lazer.tip.position + new Vector3(0, 0, 250));
        Run("wait 6");
        Assert.False(comet);
        Assert.Equal(600, Player.pm_spaceRocks);
    }

    [Fact]
    public void ArtilleriesScanAimAndBlast()
    {
        Space("HyperSleep_1_0,0,0,0;Artillery01_1_0,-5,0.5,0;Artillery03_1_0,5,0.5,0");
        Artillery01 one = Piece("Artillery01_1_0").GetComponent<Artillery01>();
        Artillery03 three = Piece("Artillery03_1_0").GetComponent<Artillery03>();
        Comet huge = PlaceComet(new Vector3(100, 60, 300), true);
        Run("wait 3");
        // A dot above 0.99 means the barrel points within about 8 degrees of the huge asteroid.
        Assert.True(Vector3.Dot(one.Gun.forward, (huge.transform.position - one.Gun.position).normalized) > 0.99f);
        Assert.True(one.smoke.emitted >= 100 && three.smoke.Sum(s => s.emitted) >= 40);
        // Life at most 963 means the shots took at least 37 off its 1000.
        Assert.InRange(huge.life, 0, 1000 - 32 - 5);
        // This rock, 8 above and 10 ahead of Artillery01, must be gone within 2 s of the huge
        // asteroid's destruction.
        MeteorChild rock = Rock(one.transform.position + new Vector3(0, 8, 10));
        huge.mc_instantDamage(10000);
        Run("wait 2");
        Assert.False(rock);
    }

    [Fact]
    public void CometDetectorShowsCometsOnItsRadarAndBlinksTheWarning()
    {
        Space("HyperSleep_1_0,0,0,0;CometDetector_1_0,0,0.5,1");
        CometDetector radar = Piece("CometDetector_1_0").GetComponent<CometDetector>();
        MeteorChild rock = Rock(new Vector3(0, 0, 100));
        Comet comet = PlaceComet(new Vector3(300, 0, 300));
        Run("key e\nwait 0.6");
        // The label gives the scan range and rate, and "o" marks the comet on the radar; warning 7
        // blinks while the detector's sound plays.
        Assert.True(Shows("Label: Comet Detector: Scan Range is 700.0 Scan Rate is 1.9") && Shows("Label: o"));
        Assert.True(GUIManager.instance.isBlinking(7) && radar.audio.isPlaying);
        // With the comet gone, the rock 100 ahead keeps the scan label and the blink; moving it to
        // z 1000 ends both the blink and the warning text.
        comet.mc_instantDamage(1000);
        Run("wait 2");
        Assert.True(Shows("Label: Scanning. . .") && GUIManager.instance.isBlinking(7));
        rock.transform.parent.position = new Vector3(0, 0, 1000);
        Run("wait 2");
        Assert.True(!GUIManager.instance.isBlinking(7) && !Shows("Text: WARNING! Comet approaching!"));
        // Close removes the detector's scan label.
        Run("click Close\nframes 1");
        Assert.False(Shows("Label: Scanning. . ."));
    }

    // Every type laid in build mode from a saved ship, its level read from its name (with or without an
    // integration ID), raised, and saved.
    [Theory]
    [InlineData("_5")]
    [InlineData("")]
    public void EveryEquipmentTypeReadsAndWritesItsLevelInItsName(string id)
    {
        string[] types = { "MeteorBlaster", "ScanTron", "Directron", "Gatling42Barrel", "Grandma68", "Lazer", "Artillery01", "Artillery03", "CometDetector", "Booster" };
        // With id "_5", index 0 adds ";MeteorBlaster_3_5,0,0,1" and index 9 adds
        // ";Booster_3_5,0,0,10"; with id "", the first becomes ";MeteorBlaster_3,0,0,1".
        string ship = "HyperSleep_1_0,0,0,0" + string.Concat(types.Select((t, i) => $";{t}_3{id},0,0,{i + 1}"));
        Mission(0, ship, "My SpaceShip");
        Transform group = GameObject.Find("/xCannons/cannonGroup-0").transform;
        foreach (string type in types)
        {
            // getLevel and addLevel are called through dynamic, so each type's component needs
            // methods of exactly those names; a missing one fails only at run time.
            dynamic piece = group.Cast<Transform>().Single(t => t.name.StartsWith(type + "_3_")).GetComponent(type);
            Assert.Equal(3, piece.getLevel());
            piece.addLevel();
        }
        Run("click Save and Exit\nframes 1");
        string saved = PlayerPrefs.GetString("player01_ship");
        // With either id every type is saved at level 4 followed by a numeric part, so an ID is
        // written even where none was given.
        Assert.All(types, t => Assert.Matches($"{t}_4_[0-9]+,", saved));
        // With id "_5" the saved text must equal the input with each "_3_5" turned into "_4_5":
        // only the levels change.
        if (id != "")
            Assert.Equal(ship.Replace("_3_5", "_4_5"), saved);
    }

    [Fact]
    public void BlasterReactionSpeedGrowsByItsIncrementPerLevel()
    {
        Space();
        MeteorBlaster blaster = Piece("MeteorBlaster_1_3").GetComponent<MeteorBlaster>();
        blaster.setLevel(10);
        MeteorChild rock = Rock(blaster.handle.position + new Vector3(100, 0, 0));
        blaster.GetComponent<aiIntegratable>().AiEngage(rock.gameObject);
        // Acos of the dot of two unit vectors is the angle between the handle's forward and
        // Vector3.right. The range is 90 × (1 − 0.02 × 16) = 61.2 degrees, ±1.
        float angle = (float)System.Math.Acos(Vector3.Dot(blaster.handle.forward, Vector3.right)) * Mathf.Rad2Deg;
        Assert.InRange(angle, 90 * (1 - 0.02f * 16) - 1, 90 * (1 - 0.02f * 16) + 1);
    }
}
