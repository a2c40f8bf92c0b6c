// The lone test components, each put on an object by host code and run for frames, as the engine would.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoneTests
{
    /// <summary>
    /// Creates a named object under the parent and sets its position relative to that parent, so
    /// the same offset works wherever the parent stands.
    /// </summary>
    static Transform Child(GameObject parent, string name, Vector3 local)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.transform.localPosition = local;
        return g.transform;
    }

    [Fact]
    public void ConicalHelixMakesTwoHundredCubesOnTheSpiral()
    {
        // Host keeps one shared scene and log for all tests, so each test resets first and
        // parallel runs are turned off for the assembly; counts like the 200 cubes below depend on
        // a clean start.
        Host.Reset();
        var helix = new GameObject("helix").AddComponent<conicalHelix>();
        helix.testCube = Host.Prefab("Cube").transform;
        Run("frames 1\nkey h");
        // Clones are found by their generated name, which leaves out the prefab itself.
        var cubes = GameObject.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.name == "Cube(Clone)").ToList();
        Assert.Equal(200, cubes.Count);
        // Takes the cube at index 5, so the test assumes the clones come back in the order they
        // were made; that cube is expected at height 5 and radius 5, at angle 69 * 5 in the
        // radians Mathf uses.
        Assert.Equal(new Vector3(5 * Mathf.Cos(69 * 5), 5, 5 * Mathf.Sin(69 * 5)), cubes[5].position);
    }

    [Fact]
    public void UvTesterLogsUvsOnWAndNormalsOnQ()
    {
        Host.Reset();
        var plane = new GameObject("plane");
        // Two vertices with different uvs and the same up normals; the vertex positions stay at
        // zero because only uvs and normals are logged.
        plane.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[2], uv = new[] { new Vector2(0, 1), new Vector2(1, 0) }, normals = new[] { Vector3.up, Vector3.up } };
        new GameObject("tester").AddComponent<uvTester>().plane = plane;
        Run("frames 1\nkey w");
        Assert.Equal(new[] { "2 2", "(0.0, 1.0)", "(1.0, 0.0)" }, Host.Log);
        Run("key q");
        // The log is not cleared between runs, so the normals from q come after the three lines
        // that w wrote.
        Assert.Equal(new[] { "(0.0, 1.0, 0.0)", "(0.0, 1.0, 0.0)" }, Host.Log.Skip(3));
    }

    [Fact]
    public void ShuffleTestLogsTheNumbersThenEightShufflesOfThem()
    {
        Host.Reset();
        new GameObject("shuffle").AddComponent<shuffleTest>();
        Host.Frame();
        // One frame is enough: the first ten log lines are the numbers 0 to 9 in order.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => i.ToString()), Host.Log.Take(10));
        Assert.Equal(18, Host.Log.Count);
        string before = string.Join(" ", Enumerable.Range(0, 10));
        foreach (string line in Host.Log.Skip(10))
        {
            // Each later line must hold all ten numbers exactly once, so it is a permutation and
            // nothing is lost or duplicated.
            Assert.Equal(Enumerable.Range(0, 10), line.Split(' ').Select(int.Parse).OrderBy(i => i));
            // Each shuffle must differ from the line before it, starting with the sorted line, so
            // a shuffle that returned the same order would fail here.
            Assert.NotEqual(before, line);
            before = line;
        }
    }

    [Fact]
    public void MeshCombineJoinsTheCubeMeshesAndAddsACollider()
    {
        Host.Reset();
        for (int i = 0; i < 3; i++)
        {
            var cube = new GameObject("cube" + i) { tag = "Cube" };
            cube.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.one }, triangles = new[] { 0, 1, 0 } };
            // Cubes stand at x 0, 10 and 20, so the combined vertices carry world positions.
            cube.transform.position = new Vector3(i * 10, 0, 0);
        }
        var combined = new GameObject("combined");
        combined.AddComponent<MeshFilter>();
        combined.AddComponent<meshCombine>();
        Host.Frame();
        Mesh mesh = combined.GetComponent<MeshFilter>().mesh;
        // One log line with the count of tagged meshes found.
        Assert.Equal("3", Host.Log.Single());
        Assert.Equal(6, mesh.vertices.Length);
        // Index 5 is the second vertex of the third cube: Vector3.one shifted by (20, 0, 0) gives
        // (21, 1, 1).
        Assert.Equal(new Vector3(21, 1, 1), mesh.vertices[5]);
        Assert.NotNull(combined.GetComponent<MeshCollider>());
    }

    [Fact]
    public void PlaneMakerDrawsLinesEachFrameAndArrangesTheCorners()
    {
        Host.Reset();
        var maker = new GameObject("maker").AddComponent<planeMaker>();
        // The slots are filled in reverse: i = 0 puts (0, 0, 0) in slot 3, i = 1 puts (10, 0, 0)
        // in slot 2, i = 2 puts (0, 10, 0) in slot 1 and i = 3 puts (10, 10, 0) in slot 0. The
        // component must already hold an array with four slots.
        for (int i = 0; i < 4; i++) maker.cubes[3 - i] = Child(maker.gameObject, "c" + i, new Vector3(i % 2 * 10, i / 2 * 10, 0));
        Host.Frame();
        Assert.Equal(16, Host.ScreenText().Count(l => l.StartsWith("Line: ")));
        // Slot 0 at (10, 10, 0) to slot 3 at the origin.
        Assert.Contains("Line: (10.0, 10.0, 0.0) -> (0.0, 0.0, 0.0)", Host.ScreenText());
        // Arranging undoes the reversed fill: bottom row first, then left to right within each
        // row. The first four log lines come before the arranged nodes and are skipped.
        maker.arrangeNodes(maker.cubes);
        Assert.Equal(new[] { "Arrange Node 0: (0.0, 0.0, 0.0)", "Arrange Node 1: (10.0, 0.0, 0.0)",
            "Arrange Node 2: (0.0, 10.0, 0.0)", "Arrange Node 3: (10.0, 10.0, 0.0)" }, Host.Log.Skip(4));
    }

    [Fact]
    public void GuiButtonLaysTwelvePlanesOnTheArcAndAClickLogsTheOneHit()
    {
        Host.Reset();
        var wheel = new GameObject("wheel");
        var buttons = new GameObject("buttons").AddComponent<guiButton>();
        buttons.steeringWheel = wheel;
        buttons.ending = new Vector3(4.5f, 0.5f, 0);
        GameObject plane = Host.Prefab("plane");
        plane.AddComponent<SphereCollider>().radius = 1;
        buttons.projectilePlane = plane;
        Host.Frame();
        // Each plane is made a child of the wheel, so childCount counts them.
        Assert.Equal(12, wheel.transform.childCount);
        foreach (Transform p in wheel.transform) Assert.Equal(0.1f, p.localPosition.y, 3);
        // The first plane sits at the negated x of ending, lifted to 0.1, one unit forward; index
        // 6 lies on the far side of the arc, beyond z = 4.
        Assert.Equal(new Vector3(-4.5f, 0.1f, 1), wheel.transform.GetChild(0).localPosition);
        Assert.True(wheel.transform.GetChild(6).localPosition.z > 4);
        var cam = new GameObject("cam") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        // The camera stands five units behind plane 6 and looks along +z at it.
        cam.transform.position = wheel.transform.GetChild(6).position - new Vector3(0, 0, 5);
        // All planes are clones that share a name, so one is renamed to tell which was hit.
        wheel.transform.GetChild(6).name = "middle";
        Run("mouse 400 300\nkey mouse 0");
        Assert.Equal("middle", Host.Log.Single());
    }

    [Fact]
    public void BouyancyTestPushesTheBodyUpUnderTheWaterAndDownAboveTheHighLevel()
    {
        Host.Reset();
        var boat = new GameObject("boat");
        boat.AddComponent<Rigidbody>();
        var b = boat.AddComponent<bouyancyTest>();
        b.sph1 = Child(boat, "1", new Vector3(1, 0, 1)); b.sph2 = Child(boat, "2", new Vector3(-1, 0, 1));
        b.sph3 = Child(boat, "3", new Vector3(1, 0, -1)); b.sph4 = Child(boat, "4", new Vector3(-1, 0, -1));
        // Four floats at the corners, one unit out on x and z; water at 0, the upper level at 1.
        b.waterLevel = 0; b.highlLevel = 1; b.theForce = 30;
        for (int i = 0; i < 10; i++)
        {
            Run("wait 1");
            // For ten seconds under gravity the body must stay within three units of the water,
            // neither sinking nor flying off.
            Assert.InRange(boat.transform.position.y, -3f, 3f);
        }
        boat.rigidbody.useGravity = false;
        boat.rigidbody.velocity = Vector3.zero;
        // With gravity off and no speed, the only force left is the push from the component,
        // starting four units above the upper level.
        boat.transform.position = new Vector3(0, 5, 0);
        Run("wait 1");
        Assert.True(boat.transform.position.y < 1);
    }

    [Fact]
    public void CannonTestFiresAShotThatExplodesOnImpactAndTheBitsVanish()
    {
        Host.Reset();
        var cannon = new GameObject("cannon");
        cannon.AddComponent<Animation>();
        var test = cannon.AddComponent<cannonTest>();
        test.tip = Child(cannon, "tip", new Vector3(0, 0, 2));
        GameObject shot = Host.Prefab("shot");
        shot.AddComponent<Rigidbody>();
        shot.AddComponent<SphereCollider>().radius = 0.2f;
        GameObject boom = Host.Prefab("boom");
        boom.AddComponent<TestRigidBullets>();
        shot.AddComponent<newProjectile>().explosion = boom;
        test.projectile = shot.transform;
        // The wall's sphere reaches from z = 27 to 33, in the shot's path.
        new GameObject("wall").AddComponent<SphereCollider>().radius = 3;
        GameObject.Find("wall").transform.position = new Vector3(0, 0, 30);
        // One frame lets the components start before the cannon fires.
        Host.Frame();
        test.fireCannon();
        Run("frames 5");
        Assert.True(GameObject.Find("shot(Clone)").transform.position.z > 10);
        Run("frames 15");
        // Within 20 frames the shot hits the wall and is removed, leaving the explosion clone.
        Assert.Null(GameObject.Find("shot(Clone)"));
        Assert.NotNull(GameObject.Find("boom(Clone)"));
        Run("wait 2");
        // The explosion clone is gone after two seconds.
        Assert.Null(GameObject.Find("boom(Clone)"));
    }

    [Fact]
    public void LaserShotFliesForwardAndGoesAfterAHitAheadOrFourSeconds()
    {
        Host.Reset();
        var free = new GameObject("free");
        free.AddComponent<LaserShot>();
        var blocked = new GameObject("blocked");
        blocked.AddComponent<LaserShot>();
        blocked.transform.position = new Vector3(100, 0, 0);
        // The rock lies straight ahead of the blocked shot; nothing lies ahead of the free one.
        new GameObject("rock").AddComponent<SphereCollider>().transform.position = new Vector3(100, 0, 200);
        Run("frames 2");
        Assert.True(free.transform.position.z > 30);
        Run("frames 6");
        // A destroyed Unity object tests as false, so this checks that the blocked shot was
        // removed.
        Assert.False(blocked);
        Run("wait 3.7");
        Assert.True(free);
        // The two waits bracket the four-second lifetime of the free shot.
        Run("wait 0.2");
        Assert.False(free);
    }

    [Fact]
    public void DeathColliderDestroysWhatEntersIt()
    {
        Host.Reset();
        var death = new GameObject("death");
        death.AddComponent<deathCollider>();
        death.AddComponent<SphereCollider>().isTrigger = true;
        var victim = new GameObject("victim");
        victim.AddComponent<SphereCollider>();
        victim.transform.position = new Vector3(5, 0, 0);
        // Five units off, the victim stays outside the trigger.
        Run("frames 2");
        Assert.True(victim);
        victim.transform.position = Vector3.zero;
        Run("frames 1");
        Assert.False(victim);
    }

    [Fact]
    public void CameraManagerCyclesTheCamerasOnJump()
    {
        Host.Reset();
        var manager = new GameObject("manager").AddComponent<cameraManager>();
        manager.gameCameras = new[] { new GameObject("a"), new GameObject("b"), new GameObject("c") };
        // Only camera a starts active.
        manager.gameCameras[1].SetActiveRecursively(false);
        manager.gameCameras[2].SetActiveRecursively(false);
        // Each space moves to the next camera and wraps from 2 back to 0; every step leaves
        // exactly one camera active.
        foreach (int expected in new[] { 1, 2, 0, 1 })
        {
            Run("key space");
            Assert.Equal(expected, manager.currentActiveCam);
            Assert.Equal(Enumerable.Range(0, 3).Select(i => i == expected), manager.gameCameras.Select(g => g.active));
        }
    }

    [Fact]
    public void PlanetSpinsAndOrbitsAndTheMoonCirclesItFacingIt()
    {
        Host.Reset();
        var planet = new GameObject("planet").AddComponent<Planet>();
        planet.speed = 1; planet.rotatio = new Vector3(0, 45, 0); planet.negateRotation = true;
        planet.isOrbiting = true; planet.orbitspeed = 90; planet.OrbitRotation = Vector3.up;
        planet.transform.position = new Vector3(10, 0, 0);
        var moon = new GameObject("moon").AddComponent<Moon>();
        moon.planet = new GameObject("sun").transform; moon.orbitspeed = 90; moon.OrbitRotation = Vector3.up;
        moon.transform.position = new Vector3(0, 0, 5);
        Run("wait 1");
        // Vector3 == allows a small tolerance. Orbiting 90 degrees about up for one second carries
        // (10, 0, 0) to (0, 0, -10).
        Assert.True(planet.transform.position == new Vector3(0, 0, -10));
        Assert.Equal(45f, planet.transform.eulerAngles.y, 1);
        // The moon goes from (0, 0, 5) to (5, 0, 0) around the sun at the origin and faces it, so
        // its forward points back along its position.
        Assert.True(moon.transform.position == new Vector3(5, 0, 0));
        Assert.True(Vector3.Dot(moon.transform.forward, -moon.transform.position.normalized) > 0.99f);
    }
}
