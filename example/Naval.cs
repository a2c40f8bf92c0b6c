// Scene 3 of the example host: the naval match. Lanes (three rings of twelve nodes), the sea, the match object
// (netDataExchange, playerControl, NetworkView, spawn nodes, prefabs, debugMode on) and an enemy ship;
// prefabs: the naval ship, its cannon, the shot and the orbit camera. Art is blank.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Places node i of a ring of radius r on the y 0 plane, i steps of 30 degrees apart starting
    /// on +z: i 0 gives (0, 0, r) and i 3 gives about (r, 0, 0), so i 0 to 11 close the circle.
    /// </summary>
    static Vector3 LaneNode(float radius, int i) => new Vector3(radius * Mathf.Sin(i * Mathf.PI / 6), 0, radius * Mathf.Cos(i * Mathf.PI / 6));

    /// <summary>
    /// Builds one ring: its parent goes under the lane manager, and twelve nodes named after it
    /// plus their index (Outer0 to Outer11 for the outer ring) go under that parent.
    /// laneManager.collectNodes then fills the twelve-slot array that becomes the ring's node list.
    /// </summary>
    static Transform[] Lane(laneManager lanes, Transform parent, float radius)
    {
        parent.parent = lanes.transform;
        for (int i = 0; i < 12; i++)
        {
            Transform node = new GameObject(parent.name + i).transform;
            node.parent = parent;
            node.position = LaneNode(radius, i);
        }
        Transform[] nodes = new Transform[12];
        lanes.collectNodes(parent, nodes);
        return nodes;
    }

    /// <summary>
    /// Instantiates a named prefab as a child of the ship or cannon and sets its position relative
    /// to that parent, so the part moves with it.
    /// </summary>
    static Transform Part(GameObject ship, string name, Vector3 at)
    {
        Transform part = Host.Prefab(name, ship.transform).transform;
        part.localPosition = at;
        return part;
    }

    /// <summary>
    /// Adds a trigger sphere whose tag is the same string as its name: the ship gets a Hull sphere
    /// of radius 3 at its center and a SailCloth sphere of radius 2.5 five units up.
    /// </summary>
    static void Hits(GameObject ship, string tag, Vector3 at, float radius)
    {
        Transform part = Part(ship, tag, at);
        part.tag = tag;
        SphereCollider c = part.gameObject.AddComponent<SphereCollider>();
        c.isTrigger = true;
        c.radius = radius;
    }

    // A broadside slot with three cannon holders facing out of the side (side -1 left, 1 right).
    static Transform Slot(GameObject ship, string name, int side)
    {
        Transform slot = Part(ship, name, new Vector3(2.5f * side, 1, 0));
        for (int i = 0; i < 3; i++)
        {
            Transform holder = Host.Prefab("Holder" + i, slot).transform;
            // Spreads the three holders along the slot's z: i 0, 1 and 2 give -1.5, 0 and 1.5. The
            // y rotation of 90 times side turns each holder's forward to +x on the right (side 1)
            // and to -x on the left.
            holder.localPosition = new Vector3(0, 0, 1.5f * i - 1.5f);
            holder.localRotation = Quaternion.Euler(0, 90 * side, 0);
        }
        return slot;
    }

    public static void Naval()
    {
        laneManager lanes = new GameObject("Lanes").AddComponent<laneManager>();
        // The assignment inside the call sets the manager's parent field before Lane runs; the
        // rings get radii 60, 45 and 30.
        lanes.outerLaneNodes = Lane(lanes, lanes.outerLaneParent = new GameObject("Outer").transform, 60);
        lanes.midLaneNodes = Lane(lanes, lanes.midLaneParent = new GameObject("Mid").transform, 45);
        lanes.innerLaneNodes = Lane(lanes, lanes.innerLaneParent = new GameObject("Inner").transform, 30);

        // The sea's surface lies at y 0 around the lanes; shots falling into it are gone.
        SphereCollider sea = new GameObject("SeaCollider").AddComponent<SphereCollider>();
        // Across the lanes' 60 units from the center, the sphere's top sags only about 60 squared
        // over twice 10000, that is 0.18 units, below y 0.
        sea.radius = 10000;
        sea.center = new Vector3(0, -10000, 0);

        GameObject shot = Host.Prefab("Shot");
        shot.AddComponent<cannonProjectile>();
        shot.AddComponent<Rigidbody>();
        shot.AddComponent<SphereCollider>();

        GameObject gun = Host.Prefab("Cannon");
        cannon mechanism = gun.AddComponent<cannon>();
        mechanism.cannonTip = Part(gun, "Tip", new Vector3(0, 0, 1.5f));
        // A 90 degree turn about x points the tip's local up along the cannon's forward.
        mechanism.cannonTip.localRotation = Quaternion.Euler(90, 0, 0);

        GameObject ship = Host.Prefab("NavalShip");
        ship.AddComponent<CharacterController>();
        ship.AddComponent<AudioSource>().clip = new AudioClip { length = 0.1f };
        shipManager manager = ship.AddComponent<shipManager>();
        Hits(ship, "Hull", Vector3.zero, 3);
        Hits(ship, "SailCloth", new Vector3(0, 5, 0), 2.5f);
        manager.cannonLeftSlot = Slot(ship, "CannonsLeft", -1);
        manager.cannonRightSlot = Slot(ship, "CannonsRight", 1);
        // There are three cannonInfo entries per side, one for each holder that Slot creates.
        manager.leftSideCannon = new[] { new cannonInfo(), new cannonInfo(), new cannonInfo() };
        manager.rightSideCannon = new[] { new cannonInfo(), new cannonInfo(), new cannonInfo() };
        manager.globalCannon = gun;
        manager.projectiles = new[] { new projectileInfo { hullDamage = 10, sailDamage = 5, crewPercentageDmg = 10, projectilePrefab = shot } };
        manager.CannonSettings = new cannonSettings();
        manager.captainAtts = new captainAttributes { fireMaxInterval = 0.2f, navigationSpeedBonus = 2 };
        manager.shipAtts = new shipAttributes { shipmaxDurability = 100, sailmaxDurability = 50, sailcurDurability = 50, sailMaxSpeed = 8, maxCrew = 40, currentCrew = 40 };

        GameObject orbit = Host.Prefab("OrbitCamera");
        orbit.AddComponent<Camera>();
        orbit.AddComponent<MouseOrbit>();

        GameObject match = new GameObject("Match");
        match.AddComponent<NetworkView>();
        netDataExchange net = match.AddComponent<netDataExchange>();
        match.AddComponent<playerControl>();
        net.shipModels = ship;
        net.camOrbit = orbit;
        net.oldCam = new GameObject("Main Camera");
        net.debugMode = true;
        // Beside the outer lane's nodes 1, 5 and 9 (indices 0, 4, 8), where the players start.
        net.spawnNodes = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            net.spawnNodes[i] = new GameObject("Spawn" + i).transform;
            net.spawnNodes[i].parent = match.transform;
            // Spawn points sit at radius 62, two units outside the outer ring; i 1 gives node
            // index 4, 120 degrees round, at about (53.7, 0, -31).
            net.spawnNodes[i].position = LaneNode(62, 4 * i);
        }

        // The enemy is a copy of the ship prefab at node index 2, about (53.7, 0, 31), between the
        // first two spawns. Its settings change only the copy, not the prefab handed to
        // netDataExchange.
        GameObject enemy = (GameObject)Object.Instantiate(ship, LaneNode(62, 2), Quaternion.identity);
        enemy.name = "Enemy Ship";
        enemy.GetComponent<shipManager>().startingNode = 3;
        enemy.GetComponent<shipManager>().FireRate = 8;
        enemy.AddComponent<AIenemy>();
        enemy.AddComponent<AIstatus>();
    }
}
