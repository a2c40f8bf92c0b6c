// The space prefabs that MeteorManager and CometManager copy: the lane node, an asteroid (MeteorParent on
// the root, MeteorChild on its trigger child), the comet and the huge asteroid (Comet on the root, whose
// trigger crashes it into the ship and shows it to CometDetector; the weapons hit the larger child), and a
// blank explosion. Everything hittable is tagged Meteor on the Meteor layer.
using UnityEngine;

public static partial class Scenes
{
    static GameObject SpaceRock(string name, float scale, float radius)
    {
        GameObject root = Host.Prefab(name);
        root.transform.localScale = Vector3.one * scale;
        root.layer = Layer("Meteor");
        GameObject rock = Host.Prefab("Rock", root.transform);
        rock.tag = "Meteor";
        rock.layer = Layer("Meteor");
        SphereCollider col = rock.AddComponent<SphereCollider>();
        col.radius = radius;
        col.isTrigger = true;
        return root;
    }

    static Comet CometPrefab(string name, float scale, GameObject explosion)
    {
        GameObject root = SpaceRock(name, scale, 0.5f);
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
        GameObject asteriod = SpaceRock("Asteriod", 1, 0.5f);
        asteriod.AddComponent<MeteorParent>();
        asteriod.transform.GetChild(0).gameObject.AddComponent<MeteorChild>().explosion = explosion;
        meteors.Asteriods = new[] { asteriod.transform };

        CometManager comets = mainMain.GetComponent<CometManager>();
        comets.Comet = CometPrefab("Comet", 5, explosion).transform;
        Comet huge = CometPrefab("HugeAsteroid", 60, explosion);
        huge.life = 3000;
        huge.damage = 100;
        huge.speed = 5;
        huge.spacerocks = 5000;
        comets.HugeAsteroid = huge.transform;
    }
}
