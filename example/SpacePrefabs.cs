// The space prefabs that MeteorManager and CometManager copy: the lane node, an asteroid (MeteorParent on
// the root, MeteorChild on its trigger child), the comet and the huge asteroid (Comet on the root, whose
// trigger crashes it into the ship and shows it to CometDetector; the weapons hit the larger child), and a
// blank explosion. Their colliders are on the Meteor layer, the children's tagged Meteor, but for the comets'
// roots: those are on the Comet layer, which the casts that pick a target leave out.
using UnityEngine;

public static partial class Scenes
{
    static GameObject SpaceRock(string name, float scale)
    {
        GameObject root = Host.Prefab(name);
        root.layer = Layer("Meteor");
        GameObject rock = Host.Prefab("Rock", root.transform);
        root.transform.localScale = Vector3.one * scale;
        rock.tag = "Meteor";
        rock.layer = Layer("Meteor");
        SphereCollider col = rock.AddComponent<SphereCollider>();
        col.isTrigger = true;
        return root;
    }

    static Comet CometPrefab(string name, float scale, GameObject explosion)
    {
        GameObject root = SpaceRock(name, scale);
        root.layer = Layer("Comet");
        SphereCollider col = root.AddComponent<SphereCollider>();
        col.radius = 0.4f;
        col.isTrigger = true;
        Comet comet = root.AddComponent<Comet>();
        comet.explosion = explosion;
        return comet;
    }

    public static void SpacePrefabs(GameObject mainMain)
    {
        GameObject explosion = Host.Prefab("Explosion");
        MeteorManager meteors = mainMain.GetComponent<MeteorManager>();
        meteors.LaneCube = Host.Prefab("LaneCube").transform;
        GameObject asteriod = SpaceRock("Asteriod", 1);
        asteriod.AddComponent<MeteorParent>();
        asteriod.transform.GetChild(0).gameObject.AddComponent<MeteorChild>().explosion = explosion;
        meteors.Asteriods = new[] { asteriod.transform };

        CometManager comets = mainMain.GetComponent<CometManager>();
        comets.Comet = CometPrefab("Comet", 5, explosion).transform;
        Comet huge = CometPrefab("HugeAsteroid", 60, explosion);
        huge.life = 1000;
        huge.damage = 50;
        huge.speed = 5;
        huge.spacerocks = 3000;
        comets.HugeAsteroid = huge.transform;
    }
}
