// The space game from the example host's menu: menu, mission start and finish, player data and HUD, pause menu,
// first-person use, orbit camera, the starter equipment, build mode.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PlayerShipTests
{
    /// <summary>
    /// A saved ship of four semicolon-separated pieces whose blaster entry is MeteorBlaster_1_0,
    /// not the _1_3 of the starter ship; IntegrationMadeInBuildModeHoldsInTheMission expects it to
    /// be renamed MeteorBlaster_1_3 once integrated in build mode.
    /// </summary>
    const string FreeBlaster = "HyperSleep_1_0,0,0,0;MeteorBlaster_1_0,0,0.5,1;ScanTron_1_3,0,0.5,-1;Booster_1_0,0,0,-2";

    /// <summary>
    /// Matches a whole line of the screen text, including its "Label: ", "Text: " or "Button: "
    /// prefix, so a substring or the same words on another widget type does not count.
    /// </summary>
    static bool Shows(string line) => Host.ScreenText().Contains(line);
    static PlayerManager Player => PlayerManager.instance;
    /// <summary>
    /// Absolute hierarchy path, so only a direct child of the first cannon group under the root
    /// Player object is found; otherwise the result is null.
    /// </summary>
    static GameObject Piece(string name) => GameObject.Find("/Player/Cannon Group 0/" + name);
    static GameObject FPS => GameManager.instance.FPSPlayer;

    // The menu of a player who has finished levelCap - 1 levels and holds points (and that saved ship).
    static void Menu(int levelCap = 1, int points = 0, string ship = null)
    {
        // Reset comes first so nothing from an earlier test leaks into this one.
        Host.Reset();
        Scenes.Register();
        // Wiping the prefs before setting them keeps a ship or cap saved by an earlier test from
        // being loaded.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("player01_levelCap", levelCap);
        PlayerPrefs.SetInt("player01_upgradePoints", points);
        // With no ship the key stays absent, and the mission then builds the four-piece starter
        // ship that MissionBuildsTheStarterShipAndStartsFlying checks.
        if (ship != null)
            PlayerPrefs.SetString("player01_ship", ship);
        // Scene index 0 is the menu; the tests that end a mission check for it by loadedLevel 0.
        Host.Load(0);
        Run("frames 2");
    }

    static void Launch(int level = 1, int levelCap = 1, string ship = null)
    {
        // Points are always zero here, and level must not exceed levelCap, since a locked level
        // shows "Must finish prior level first!" instead of the launch button.
        Menu(levelCap, 0, ship);
        Run($"click Campaign\nclick {level}\nclick Launch Mission\nframes 3");
    }

    static void Build(int points, string ship = null)
    {
        // Build mode opens from level 1 with the given ship, or with the starter pieces when ship
        // is null.
        Menu(2, points, ship);
        Run("click Campaign\nclick 1\nclick My SpaceShip\nframes 3");
    }

    [Fact]
    public void MenuWelcomesThePlayerAndOffersTheLevelsWithinTheCap()
    {
        // A cap of 2 opens levels 1 and 2 and keeps 3 locked, as the later clicks check.
        Menu(2);
        Assert.True(Shows("Label: Welcome player01!"));
        Assert.Equal(2, Player.pm_levelCap);
        Run("click Credits\nframes 1");
        Assert.Contains(Host.ScreenText(), l => l.StartsWith("Label: Developed by"));
        Run("click Challenges\nframes 1");
        Assert.True(Shows("Label: -Finish All Levels"));
        // Single fails the test unless exactly one button ends with that phrase; its label is
        // reused as the click target, so the headline text itself is never fixed in the test.
        string news = Host.ScreenText().Single(l => l.StartsWith("Button: ") && l.EndsWith("is now in development."));
        // The "Button: " prefix is stripped to get the clickable label; the fixed-point mouse
        // click that follows is what the OpenURL log entry and the mushroom(Clone) check depend
        // on.
        Run("click " + news.Substring("Button: ".Length) + "\nmouse 692 398\nkey mouse 0");
        Assert.Contains("OpenURL http://game-news.example/", Host.Log);
        Assert.NotNull(GameObject.Find("mushroom(Clone)"));
        // Level 3 is past the cap of 2, so its title, description and lock message show but no
        // launch buttons.
        Run("click Campaign\nclick 3\nframes 1");
        Assert.True(Shows("Text: Level 3") && Shows("Label: Must finish prior level first!"));
        Assert.StartsWith("The Sun might", GameObject.Find("/Menu/Description 3").guiText.text);
        Run("click 2\nframes 1");
        Assert.True(Shows("Button: Launch Mission") && Shows("Button: My SpaceShip"));
        Run("click Back to Main Menu\nframes 1");
        Assert.True(Shows("Button: Campaign") && !Shows("Text: Level 2"));
        Run("click Campaign\nclick 1\nclick Launch Mission\nframes 1");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void OptionsSetSensitivitiesMuteAndClearTheSignedInPlayersData()
    {
        Menu(3);
        // Slider 0 and slider 1 map to normal and zoom view sensitivity, as the asserts show.
        Run("click Options\nslide 0 12\nslide 1 3\nclick Mute Sound\nclick Ok!\nframes 1");
        Assert.Equal(12, GameManager.instance.normalViewSensitivity);
        Assert.Equal(3, GameManager.instance.zoomViewSensitivity);
        Assert.Equal(0, AudioListener.volume);
        // Clearing resets the cap to 1 but keeps player01 signed in.
        Run("click Options\nclick Clear Save Data\nframes 1");
        Assert.Equal(1, Player.pm_levelCap);
        Assert.Equal("player01", Player.pm_username);
    }

    [Fact]
    public void MissionBuildsTheStarterShipAndStartsFlying()
    {
        Launch();
        // The route ends at z 600 and does not loop, so the ship can reach an end and win.
        Assert.Equal(new Vector3(0, 0, 600), SceneBuilder.pathCollection.Last());
        Assert.False(SceneBuilder.loopedPath);
        Transform group = GameObject.Find("/Player/Cannon Group 0").transform;
        // Both the order and the names of the pieces are checked, and the blaster's owner must be
        // the ScanTron.
        Assert.Equal(new[] { "HyperSleep_1_0", "MeteorBlaster_1_3", "ScanTron_1_3", "Booster_1_0" }, group.Cast<Transform>().Select(t => t.name));
        Assert.Equal(Piece("ScanTron_1_3"), Piece("MeteorBlaster_1_3").GetComponent<aiIntegratable>().AiGetOwner());
        GameObject pod = Piece("HyperSleep_1_0");
        // The first-person player sits at a fixed offset from the pod; 0.001 allows for float
        // rounding.
        Assert.True(Vector3.Distance(pod.transform.position + new Vector3(0, 0.5f, -0.127f), FPS.transform.position) < 0.001f);
        Assert.True(pod.animation.isPlaying && pod.audio.isPlaying);
        Assert.False(pod.GetComponent<HyperSleep>().enabled);
        // The whole log line is compared, so any change to the speed values or their formatting
        // fails here.
        Assert.Contains("Used is 2.2727273  Current Speed is 1.2704545 Load is (5/220)", Host.Log);
        // The HUD shows one decimal: 1.2704545 appears as 1.3.
        Assert.True(Shows("Text: Speed: 1.3") && Shows("Text: HP: 100"));
        Run("wait 4");
        Assert.True(Shows("Text: Approach the Asteroid Blaster, and press E to use it"));
        Assert.True(GameObject.Find("/Player").transform.position.z > 0.05f);
    }

    [Fact]
    public void MutedMissionStartsWithoutSound()
    {
        Menu();
        // Mute is set directly before launching, so this checks that the mission start reads
        // isMute, not that the options button works.
        GameManager.instance.isMute = true;
        Run("click Campaign\nclick 1\nclick Launch Mission\nframes 3");
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void ReachingTheRoutesEndWinsAndUnlocksTheNextLevel()
    {
        Launch();
        // The wait is sized so that 30 × 22 = 660 is past the 600 of the route's last point.
        GameManager.instance.shipManager.setSpeed(30);
        Run("wait 22");
        Assert.Contains("Destination REACHED!", Host.Log);
        // Winning returns to the menu and raises the saved cap from 1 to 2, which opens level 2
        // but not level 3.
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("player01_levelCap"));
        Run("frames 1");
        Assert.True(Shows("Button: Back to Main Menu"));
        Run("click 2\nframes 1");
        Assert.True(Shows("Button: Launch Mission") && Shows("Button: My SpaceShip"));
        Run("click 3\nframes 1");
        Assert.True(Shows("Label: Must finish prior level first!"));
    }

    [Fact]
    public void TopBarFollowsRewardsAndDamageAndNoHPLosesTheMission()
    {
        Launch();
        // The bar shows 12 while pm_spaceRocks keeps 12.4, as the final check shows.
        Player.pm_addSpaceRock(12.4f);
        Player.pm_addUpgradePoints();
        Player.pm_takeDamage(30);
        Run("frames 1");
        Assert.True(Shows("Text: SpaceRocks: 12") && Shows("Text: UpgradePoints: 1") && Shows("Text: HP: 70"));
        // 70 + 50 would be 120, but HP shows 100, so healing stops at 100.
        Player.pm_addLife(50);
        Run("frames 1");
        Assert.True(Shows("Text: HP: 100"));
        // Losing all HP returns to the menu with the cap still at 1.
        Player.pm_takeDamage(100);
        Run("frames 1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("player01_levelCap"));
        // player02 has no points, while player01 gets back the point earned before losing, so
        // points are saved on a loss too.
        Player.pm_loadData("player02");
        Assert.Equal(0, Player.pm_upgradePoints);
        Player.pm_loadData("player01");
        Assert.Equal(1, Player.pm_upgradePoints);
        Assert.Equal(12.4f, Player.pm_spaceRocks);
    }

    [Fact]
    public void WarningsBlinkAndLaterMessagesOutlastEarlierOnes()
    {
        Launch(3, 3);
        GUIManager gui = GUIManager.instance;
        gui.blinkText(7, 1, 0.5f, 0.1f);
        Run("frames 1");
        // The state after one frame depends on the blink phase, so only the flip after 0.1 s is
        // asserted.
        bool first = Shows("Text: WARNING! Comet approaching!");
        Run("wait 0.1");
        Assert.NotEqual(first, Shows("Text: WARNING! Comet approaching!"));
        Run("wait 0.5");
        Assert.False(gui.isBlinking(7));
        Assert.True(Shows("Text: WARNING! Comet approaching!"));
        gui.blinkText(7, 1, 10, 0.1f);
        // Stopping right after starting ends the blink at once, well before its 10.
        gui.stopBlinking(7);
        Assert.False(gui.isBlinking(7));
        // The second message is still shown after the first would have ended and gone three
        // seconds later, so an earlier message's end does not clear a later one.
        gui.StartCoroutine(gui.showError("first", 0));
        gui.StartCoroutine(gui.showError("second", 3));
        Run("wait 5.5");
        Assert.True(Shows("Text: second"));
        Run("wait 3");
        Assert.False(Shows("Text: second"));
    }

    [Fact]
    public void PauseMenuSetsOptionsAndRetreatSaves()
    {
        Launch();
        Run("key escape\nframes 1");
        Assert.True(Shows("Button: Retreat!"));
        // The pause menu carries the same sliders and mute button as the main options, and Ok!
        // closes it.
        Run("slide 0 10\nslide 1 2\nclick Mute Sound\nclick Ok!\nframes 1");
        Assert.Equal(10, GameManager.instance.normalViewSensitivity);
        Assert.Equal(2, GameManager.instance.zoomViewSensitivity);
        Assert.Equal(0, AudioListener.volume);
        Assert.False(Shows("Button: Retreat!"));
        Player.pm_addUpgradePoints();
        // Retreating saves the point earned in the mission before going back to the menu.
        Run("key escape\nclick Retreat!\nframes 1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("player01_upgradePoints"));
    }

    [Theory]
    [InlineData("won")]
    [InlineData("lost")]
    [InlineData("retreated")]
    public void PausePanelClosesWhereverTheMissionEnds(string end)
    {
        Launch();
        // The pause panel is left open before each ending, to check that every way back to the
        // menu closes it.
        Run("key escape\nframes 1");
        if (end == "won")
        {
            GameManager.instance.shipManager.setSpeed(30);
            Run("wait 22");
        }
        else if (end == "lost")
            Player.pm_takeDamage(100);
        else
            Run("click Retreat!");
        Run("frames 2");
        Assert.Equal(0, Application.loadedLevel);
        Assert.False(Shows("Button: Retreat!"));
    }

    [Fact]
    public void PressEShowsInReachAndEMountsTheBlaster()
    {
        Launch();
        // The starter blaster begins within reach of the pod.
        Assert.True(Shows("Text: Press E to use"));
        MeteorBlaster blaster = Piece("MeteorBlaster_1_3").GetComponent<MeteorBlaster>();
        Run("key e\nframes 1");
        Assert.True(blaster.Cam.activeSelf && !FPS.activeSelf);
        Assert.True(Shows("Text: LeftClick to shoot, RightClick to zoom, E to leave") && !Shows("Text: Press E to use"));
        Run("key e\nframes 1");
        // Moving 5 units along x after leaving takes the player out of reach, so the prompt
        // disappears.
        FPS.transform.position += Vector3.right * 5;
        Run("frames 2");
        Assert.False(Shows("Text: Press E to use"));
    }

    [Fact]
    public void OrbitCameraCursorAndFallBackToThePod()
    {
        Launch();
        // Left ctrl swaps first person for an orbit camera around playerParent, and pressing it
        // again swaps back.
        Run("key left ctrl\nframes 1");
        GameObject orbit = GameObject.Find("/FPSOrbit");
        Assert.True(orbit && !FPS.activeSelf);
        Assert.Equal(GameManager.instance.playerParent.transform, orbit.GetComponent<MouseOrbit>().target);
        // Holding Q frees the cursor and releasing locks it again, in both camera modes.
        Run("hold q\nframes 1");
        Assert.False(Screen.lockCursor);
        Run("release q\nframes 1\nkey left ctrl\nframes 1");
        Assert.True(FPS.activeSelf && !orbit.activeSelf && Screen.lockCursor);
        Run("hold q\nframes 1");
        Assert.False(Screen.lockCursor);
        Run("release q\nframes 1");
        Assert.True(Screen.lockCursor);
        // Dropping the player to y -25 puts it back at the pod's position.
        FPS.transform.position = new Vector3(0, -25, 0);
        Run("frames 1");
        Assert.True(Vector3.Distance(Piece("HyperSleep_1_0").transform.position, FPS.transform.position) < 0.001f);
    }

    [Fact]
    public void SavedBoosterLevelSetsTheSpeed()
    {
        // A level-3 Booster raises the shown speed from 1.3 to 1.9.
        Launch(1, 1, "HyperSleep_1_0,0,0,0;Booster_3_0,0,0,-2");
        Assert.True(Shows("Text: Speed: 1.9"));
    }

    [Fact]
    public void BuildModeLaysTheShipAndUpgradesWithPoints()
    {
        Build(1);
        Transform group = GameObject.Find("/xCannons/cannonGroup-0").transform;
        Assert.Equal(4, group.childCount);
        LineRenderer line = (LineRenderer)Object.FindObjectOfType(typeof(LineRenderer));
        // One LineRenderer runs from the ScanTron to the blaster it controls.
        Assert.Equal(new[] { group.Find("ScanTron_1_3").position, group.Find("MeteorBlaster_1_3").position }, line.positions);
        Run("wait 4");
        Assert.True(Shows("Text: Hold Q to show the mouse cursor."));
        Run("key r\nframes 1");
        Assert.True(Shows("Label: MeteorBlaster      Level: 1/10     UpgradePoints: 1"));
        Assert.True(Shows("Label: 425") && Shows("Label: 500"));
        Upgradable up = GameObject.Find("/xCannons/cannonGroup-0/MeteorBlaster_1_3").GetComponent<Upgradable>();
        // With a cost of 2 and 1 point, the upgrade is refused and the level stays at 1.
        up.upCost = 2;
        Run("click Increase Level\nframes 1");
        Assert.True(Shows("Label: MeteorBlaster      Level: 1/10     UpgradePoints: 1"));
        up.upCost = 1;
        // At cost 1 the first click spends the only point; the second finds none, so the level
        // goes from 1 to only 2.
        Run("click Increase Level\nclick Increase Level\nframes 1");
        Assert.True(Shows("Label: MeteorBlaster      Level: 2/10     UpgradePoints: 0"));
        Run("click Close\nframes 1");
        Assert.False(Shows("Button: Increase Level"));
        Run("hold q\nframes 1");
        Assert.False(Screen.lockCursor);
        // the ScanTron lets go of the Blaster it controls
        Run("release q\naxis Mouse X 12\nframes 1\naxis Mouse X 0\nkey r\nclick Start Integrating\naxis Mouse X 12\nframes 1\naxis Mouse X 0");
        Run("mouse 400 300\nkey mouse 0\nframes 1\nclick Apply Integration\nframes 1");
        // Applying the release removes the link line.
        Assert.Null(Object.FindObjectOfType(typeof(LineRenderer)));
        Run("click Save and Exit\nframes 1");
        Assert.Equal(0, Application.loadedLevel);
        // The saved name's first number follows the upgraded level 2.
        Assert.Contains("MeteorBlaster_2_2", PlayerPrefs.GetString("player01_ship"));
    }

    [Fact]
    public void IntegrationMadeInBuildModeHoldsInTheMission()
    {
        Build(0, FreeBlaster);
        Run("axis Mouse X 12\nframes 1\naxis Mouse X 0\nkey r\nclick Start Integrating\naxis Mouse X 12\nframes 1\naxis Mouse X 0");
        Run("mouse 400 300\nkey mouse 0\nframes 1");
        // Integration renames the blaster to MeteorBlaster_1_3 and draws a link line.
        Assert.NotNull(GameObject.Find("/xCannons/cannonGroup-0/MeteorBlaster_1_3"));
        Assert.NotNull(Object.FindObjectOfType(typeof(LineRenderer)));
        // After saving and relaunching, the mission rebuilds the ship with the ScanTron as the
        // blaster's owner.
        Run("click Apply Integration\nframes 1\nclick Save and Exit\nframes 2\nclick Campaign\nclick 1\nclick Launch Mission\nframes 3");
        Assert.Equal(Piece("ScanTron_1_3"), Piece("MeteorBlaster_1_3").GetComponent<aiIntegratable>().AiGetOwner());
    }
}
