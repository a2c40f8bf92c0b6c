// The naval match (scene 3 with two clients: we are player 0) and addShip with the ship server stand-in.
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using static Play;

public class NavalTests
{
    /// <summary>
    /// Loads the naval scene as scene 3, runs the commands, and returns the first data-exchange
    /// component found.
    /// </summary>
    static netDataExchange Match(string commands)
    {
        Host.Reset();
        Host.AddScene(3, Scenes.Naval);
        Host.Load(3);
        Run(commands);
        return (netDataExchange)Object.FindObjectOfType(typeof(netDataExchange));
    }
    /// <summary>
    /// Throws if the player's ship is not in the scene yet.
    /// </summary>
    static shipManager Ship(int id) => GameObject.Find("Player " + id).GetComponent<shipManager>();
    static cannonProjectile[] Shots() => Object.FindObjectsOfType(typeof(cannonProjectile)).Cast<cannonProjectile>().ToArray();
    /// <summary>
    /// Uses the first cannon found under the slot's Cannon0.
    /// </summary>
    static Vector3 Tip(shipManager ship, string slot) => ship.transform.Find(slot + "/Cannon0").GetComponentInChildren<cannon>().cannonTip.position;
    // The shooter stops and settles its heading; the target comes beside it (side -1 left, 1 right) at height y and sails on.
    static void Beside(netDataExchange net, int shooter, int target, int side, float y, float speed)
    {
        Transform from = Ship(shooter).transform;
        // The shooter is flattened to the sea surface.
        from.position = new Vector3(from.position.x, 0, from.position.z);
        net.networkView.RPC("iSpeed", RPCMode.All, shooter, 0f);
        // Three seconds let the stopped shooter settle before the target is placed.
        Run("wait 3");
        // The target stands 12 units to the shooter's side, lifted by y.
        Ship(target).transform.position = from.position + from.right * 12 * side + Vector3.up * y;
        net.networkView.RPC("iSpeed", RPCMode.All, target, speed);
    }

    [Fact]
    public void MatchStartsWithTwoClients()
    {
        var net = Match("clients 1\nframes 3");
        // With one client no ships are made.
        Assert.Null(GameObject.Find("Player 0"));
        Run("clients 2\nframes 1");
        // Each client gets its id and the player count, 3.
        Assert.Equal(new[] { "RPC iSetID to player 1 (1, 3)", "RPC iSetID to player 2 (2, 3)" }, Host.Log.Where(l => l.Contains("iSetID")));
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(net.spawnNodes[i].position, Ship(i).transform.position);
            // Players start at lane nodes 1, 5 and 9.
            Assert.Equal(1 + 4 * i, Ship(i).startingNode);
        }
        var orbit = (MouseOrbit)Object.FindObjectOfType(typeof(MouseOrbit));
        Assert.Same(Ship(0).transform, orbit.target);
        Assert.Same(Ship(0).transform, orbit.transform.parent);
        Assert.Null(GameObject.Find("Main Camera"));
        Run("click Ship Control");
        // The list shows all three players, then our own ship again.
        Assert.Equal(new[] { "Box: Player 0", "Box: Player 1", "Box: Player 2", "Box: Player 0" }, Host.ScreenText().Where(l => l.StartsWith("Box")));
        Assert.Contains("Label: Speed : 10.0 knots", Host.ScreenText());
    }

    [Fact]
    public void ControlsSteerFireAndReport()
    {
        var net = Match("clients 2\nframes 3\nclick Ship Control\nclick Inner Lane\nwait 8");
        shipManager me = Ship(0);
        // After eight seconds in the inner lane the ship sails 25 to 35 units from the centre.
        Assert.InRange(new Vector3(me.transform.position.x, 0, me.transform.position.z).magnitude, 25, 35);
        Run("slide 0 4");
        Assert.Equal(4, me.shipMovementSpeed);
        Beside(net, 0, 1, 1, 0, 0);
        Run("click Fire Right");
        Assert.Equal(Tip(me, "CannonsRight"), Shots().Single().transform.position);
        Run("wait 1");
        // One right broadside leaves ship 1 with 70.
        Assert.Equal(70, Ship(1).shipAtts.shipmaxDurability);
        Run("wait 19\nclick Fire Left");
        Assert.Equal(Tip(me, "CannonsLeft"), Shots().Single().transform.position);
        int sent = Host.Log.Count(l => l.StartsWith("RPC iPosRot to player 1 (0, "));
        Run("wait 1");
        // Our position goes to player 1 ten times a second.
        Assert.Equal(sent + 10, Host.Log.Count(l => l.StartsWith("RPC iPosRot to player 1 (0, ")));
    }

    [Fact]
    public void RpcsForUnknownPlayersChangeNothing()
    {
        var net = Match("clients 1\nframes 1");
        // Player 0 has no ship yet while only one client is there.
        net.networkView.RPC("iFired", RPCMode.All, 0, 0);
        Run("clients 2\nframes 3");
        net.networkView.RPC("iFired", RPCMode.All, 3, 0);
        // Ids 3 and -1 are outside the three players, so all speeds stay at 10 and no shots
        // appear.
        net.networkView.RPC("iLane", RPCMode.All, -1, 2);
        net.networkView.RPC("iSpeed", RPCMode.All, 3, 1f);
        Assert.Empty(Shots());
        Assert.All(new[] { 0, 1, 2 }, i => Assert.Equal(10, Ship(i).shipMovementSpeed));
    }

    [Fact]
    public void ShipsFireStaggeredBroadsidesGatedByFireRate()
    {
        Match("clients 2\nframes 3\nclick Ship Control");
        shipManager me = Ship(0);
        Assert.Equal(new[] { "Cannon0", "Cannon1", "Cannon2" }, me.cannonLeftSlot.Cast<Transform>().Select(t => t.name));
        Assert.All(me.rightSideCannon, c => Assert.Same(c.cannonHolder, c.cannonMechanism.transform.parent));
        Run("click Fire Left\nclick Fire Right");
        int sounds = 0, shots = 0;
        // The loop counts each start of our ship's audio rather than each frame it plays, and
        // keeps the most live shots at any one time, until one second has passed.
        for (bool was = false; Time.time < 1; Host.Frame())
        {
            if (me.audio.isPlaying && !was) sounds++;
            was = me.audio.isPlaying;
            shots = System.Math.Max(shots, Shots().Length);
        }
        Assert.Equal(3, sounds);
        Assert.Equal(3, shots);
    }

    /// <summary>
    /// The text must match exactly, trailing space included.
    /// </summary>
    static int Refused(int id) => Host.Log.Count(l => l == "Player " + id + " SAILS cannot receive anymore damage ");

    // Hull at zero sinks the ship below the sea where it lies; sail hits are refused under speed 2 or sail 2; crew hits slow only our own ship.
    [Theory]
    [InlineData("hull")]
    [InlineData("sail")]
    [InlineData("crew")]
    public void ShotsDamageTheHullTheSailsAndTheCrew(string part)
    {
        var net = Match("clients 2\nframes 3\nclick Ship Control");
        if (part == "hull")
        {
            Beside(net, 0, 1, -1, 0, 1);
            Ship(1).shipAtts.shipmaxDurability = 10;
            // Side 0 fires left, matching the target placed with side -1.
            net.networkView.RPC("iFired", RPCMode.All, 0, 0);
            Run("wait 1");
            Assert.True(Ship(1).shipAtts.shipmaxDurability <= 0);
            Assert.All(Ship(1).GetComponents<MonoBehaviour>(), s => Assert.False(s.enabled));
            Vector3 sunk = Ship(1).transform.position;
            Run("wait 3");
            Assert.True(Ship(1).transform.position.y < -1);
            // The sunk ship goes down where it lay, while the other ship stays at sea level.
            Assert.Equal(new Vector2(sunk.x, sunk.z), new Vector2(Ship(1).transform.position.x, Ship(1).transform.position.z));
            Assert.Equal(0, Ship(2).transform.position.y);
        }
        else if (part == "sail")
        {
            Beside(net, 0, 1, -1, -4, 1);
            net.networkView.RPC("iFired", RPCMode.All, 0, 0);
            Run("wait 1");
            // The target moves at speed 1, so all three sail hits are refused.
            Assert.Equal(3, Refused(1));
            Beside(net, 2, 1, 1, -4, 2);
            net.networkView.RPC("iFired", RPCMode.All, 2, 1);
            Run("wait 1");
            Assert.Equal(35, Ship(1).shipAtts.sailcurDurability);
            // Now the sail is under 2 while the speed is 5, so the sail rule alone refuses the
            // hits.
            Ship(2).shipAtts.sailcurDurability = 1.5f;
            Beside(net, 1, 2, -1, -4, 5);
            net.networkView.RPC("iFired", RPCMode.All, 1, 0);
            Run("wait 1");
            Assert.Equal(3, Refused(2));
            Assert.Equal(1.5f, Ship(2).shipAtts.sailcurDurability);
        }
        else
        {
            Ship(1).projectiles[0].crewPercentageDmg = Ship(0).projectiles[0].crewPercentageDmg = 100;
            Beside(net, 1, 0, 1, 0, 0);
            net.networkView.RPC("iFired", RPCMode.All, 1, 1);
            Run("wait 1");
            // With 100 crew damage per shot our crew falls to 37, and the speed follows
            // calculateTotalSpeed, shown as 9.6 knots.
            Assert.Equal(37, Ship(0).shipAtts.currentCrew);
            Assert.Equal(Ship(0).calculateTotalSpeed(), Ship(0).shipMovementSpeed);
            Assert.Contains("Label: Speed : 9.6 knots", Host.ScreenText());
            Beside(net, 0, 2, -1, 0, 5);
            net.networkView.RPC("iFired", RPCMode.All, 0, 0);
            Run("wait 1");
            Assert.Equal(37, Ship(2).shipAtts.currentCrew);
            // Ship 2 loses the same crew but keeps speed 5, since crew hits slow only our own
            // ship.
            Assert.Equal(5, Ship(2).shipMovementSpeed);
        }
    }

    [Fact]
    public void EnemyFiresAfterThirtySecondsThenEveryEightUntilSunkAndShowsItsStatus()
    {
        Match("frames 1\nclick Enemy Status");
        Assert.Equal(new[] { "Box:  Enemy Ship Stats", "Label: Crew: 40/40", "Label: Ship: 100", "Label: Sail: 50/50" }, Host.ScreenText().SkipWhile(l => !l.StartsWith("Box")));
        shipManager enemy = GameObject.Find("Enemy Ship").GetComponent<shipManager>();
        foreach (float t in new[] { 30, 38, 46 })
        {
            // Frames step until just before each firing time, and no shot may appear before it.
            while (Time.time < t - 0.01f) { Host.Frame(); Assert.Empty(Shots()); }
            Run("frames 1");
            Assert.Equal(Tip(enemy, "CannonsRight"), Shots().Single().transform.position);
            // Two seconds pass so the shot is gone before the next check wants a single one.
            Run("wait 2");
        }
        enemy.applyHullDamage(100);
        // Sunk at 46, the enemy must skip the shot due at 54.
        while (Time.time < 58) { Host.Frame(); Assert.Empty(Shots()); }
    }

    [Fact]
    public void CollectNodesFillsTheLanesInOrder()
    {
        Match("");
        var lanes = GameObject.Find("Lanes").GetComponent<laneManager>();
        var nodes = new Transform[12];
        // The array is filled Mid0 to Mid11 in order.
        lanes.collectNodes(lanes.midLaneParent, nodes);
        Assert.Equal(Enumerable.Range(0, 12).Select(i => "Mid" + i), nodes.Select(n => n.name));
    }

    static string Post()
    {
        Run("key h");
        // The request runs in real time, so the loop sleeps 10 ms between frames, giving up after
        // about five seconds.
        for (int i = 0; i < 500 && !Host.Log.Any(l => l.StartsWith("WWW")); i++) { Thread.Sleep(10); Host.Frame(); }
        // Last throws if the log is empty; without a WWW line it returns whatever came last.
        string answer = Host.Log.Last();
        Host.Log.Clear();
        return answer;
    }

    [Fact]
    public void AddShipPostsTheShipOnH()
    {
        Host.Reset();
        // Port 0 asks the system for a free loopback port, which is closed again and handed to the
        // server.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        HttpListener server = ShipServer.Start(port);
        var add = new GameObject("addShip").AddComponent<addShip>();
        add.addShipURL = "http://127.0.0.1:" + port + "/";
        Assert.Equal("WWW Ok!: Stored TestCaptain: A new Ship", Post());
        server.Close();
        // With the server closed, the post must end in a WWW error.
        Assert.StartsWith("WWW Error: ", Post());
    }
}
