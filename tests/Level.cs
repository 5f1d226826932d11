using System;
using UnityEngine;
using Xunit;

// The stand-in's scene is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a level in code, as a scene would join its objects; every test starts on an empty scene.
/// </summary>
public abstract class Level
{
    protected Level()
    {
        Host.Reset();
    }

    protected static GameObject Obj(string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, z);
        return obj;
    }

    protected static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Obj(name, x, y, z).AddComponent<T>();
    }

    /// <summary>An object with a unit box collider, and a Rigidbody when it is to set off triggers.</summary>
    protected static GameObject Body(string name, float x, float y, float z, bool rigidbody = false)
    {
        GameObject obj = Obj(name, x, y, z);
        obj.AddComponent<BoxCollider>();
        if (rigidbody)
        {
            obj.AddComponent<Rigidbody>();
        }
        return obj;
    }

    /// <summary>An orthographic main camera looking down the isometric diagonal (1, -1, 1).</summary>
    protected static Camera IsoCamera()
    {
        GameObject obj = Obj("Main Camera", -10, 10, -10);
        obj.tag = "MainCamera";
        obj.transform.rotation = Quaternion.Euler(35.26439f, 45, 0);
        Camera camera = obj.AddComponent<Camera>();
        camera.orthographic = true;
        return camera;
    }

    /// <summary>An orthographic main camera looking straight down: screen x is world x, screen y world z.</summary>
    protected static Camera TopCamera()
    {
        Camera camera = IsoCamera();
        camera.transform.position = new Vector3(0, 10, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        return camera;
    }

    /// <summary>Presses on the object, moves the pointer by each world offset from it a frame at a time,
    /// and lets go.</summary>
    protected static void Drag(GameObject obj, params Vector3[] offsets)
    {
        Vector3 start = obj.transform.position;
        Host.PointerDown(obj, Screen(start));
        foreach (Vector3 offset in offsets)
        {
            Host.PointerMove(Screen(start + offset));
            Host.Step();
        }
        Host.PointerUp(obj);
        Host.Step();
    }

    protected static GameObject Prefab(string name)
    {
        GameObject obj = new GameObject(name);
        Host.Prefab(obj);
        return obj;
    }

    protected static BasicCube Tile(string name, float x, float y, float z)
    {
        GameObject obj = Body(name, x, y, z);
        obj.tag = "RoadCube";
        BasicCube cube = obj.AddComponent<BasicCube>();
        cube.pointPrefab = GameObject.Find("point") ?? Prefab("point");
        return cube;
    }

    protected static CommonBasicCube CommonTile(string name, float x, float y, float z)
    {
        GameObject obj = Body(name, x, y, z);
        obj.tag = "RoadCube";
        return obj.AddComponent<CommonBasicCube>();
    }

    /// <summary>"公主" with a small box, a Rigidbody and an Animator.</summary>
    static GameObject HeroineBody()
    {
        GameObject obj = Body("公主", 0, 0, 0, true);
        obj.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
        obj.AddComponent<Animator>();
        return obj;
    }

    /// <summary>"公主" with PlayerControl, GameLogic and an Animator, standing on the tile.</summary>
    protected static PlayerControl Heroine(Component onTile)
    {
        GameObject obj = HeroineBody();
        PlayerControl player = obj.AddComponent<PlayerControl>();
        player.currentCube = onTile.gameObject;
        obj.AddComponent<GameLogic>().player = obj;
        return player;
    }

    /// <summary>"公主" with CommonPlayerControl and an Animator, standing on the tile.</summary>
    protected static CommonPlayerControl CommonHeroine(Component onTile)
    {
        CommonPlayerControl player = HeroineBody().AddComponent<CommonPlayerControl>();
        player.currentCube = onTile.gameObject;
        return player;
    }

    protected static bool Walking(Component player)
    {
        return player.GetComponent<Animator>().GetInteger("state") == 1;
    }

    /// <summary>Steps frames until the condition holds, failing after the given game time.</summary>
    protected static void RunUntil(Func<bool> condition, float seconds = 10)
    {
        float end = Time.time + seconds;
        while (!condition())
        {
            Assert.True(Time.time < end, "timed out");
            Host.Step();
        }
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, was {actual}");
    }

    protected static void Near(float expected, float actual, float tolerance = 0.01f)
    {
        Assert.True(Math.Abs(expected - actual) <= tolerance, $"expected {expected}, was {actual}");
    }

    /// <summary>The screen point of a world position under the main camera.</summary>
    protected static Vector3 Screen(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }
}
