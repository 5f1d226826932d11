// The host's part for one small level: builds it in code, taps the tile named on the command line
// and steps frames until the heroine has walked there.
using System;
using System.Collections.Generic;
using UnityEngine;

class Program
{
    static void Main(string[] args)
    {
        string target = args.Length > 0 ? args[0] : "Cube (4)";
        Host.Reset("example");

        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        cameraObject.transform.rotation = Quaternion.Euler(35.26439f, 45, 0);
        cameraObject.transform.position = new Vector3(-10, 10, -10);

        GameObject point = new GameObject("point");
        Host.Prefab(point);

        Vector3[] places = { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, 2), new Vector3(1, 0, 2), new Vector3(2, 0, 2) };
        List<GameObject> tiles = new List<GameObject>();
        for (int i = 0; i < places.Length; i++)
        {
            GameObject tile = new GameObject("Cube (" + i + ")") { tag = "RoadCube" };
            tile.transform.position = places[i];
            tile.AddComponent<BasicCube>().pointPrefab = point;
            tiles.Add(tile);
        }

        GameObject heroine = new GameObject("公主");
        Animator animator = heroine.AddComponent<Animator>();
        PlayerControl player = heroine.AddComponent<PlayerControl>();
        player.currentCube = tiles[0];
        heroine.AddComponent<GameLogic>().player = heroine;

        GameObject tapped = tiles.Find(t => t.name == target);
        if (tapped == null)
        {
            Console.WriteLine("No tile named " + target);
            Environment.Exit(1);
        }

        Host.Step();
        List<string> passed = new List<string> { player.currentCube.name };
        Host.Tap(tapped);
        for (int frame = 0; frame < 1000 && (frame == 0 || animator.GetInteger("state") == 1); frame++)
        {
            Host.Step();
            if (player.currentCube.name != passed[passed.Count - 1])
            {
                passed.Add(player.currentCube.name);
            }
        }

        Console.WriteLine("Passed: " + string.Join(" -> ", passed));
        Console.WriteLine("Stands on " + player.currentCube.name + " at " + heroine.transform.position);
    }
}
