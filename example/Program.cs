/*
 * Drives the project without the engine. It builds an AssetManager with five map prefabs, a coin
 * and two obstacle lists. It then builds a camera that carries the follow, rotate and spline
 * scripts, a player tagged Player, and two triggers. Lifecycle methods are called by name through
 * SendMessage in the engine's order: Awake before OnEnable, and both before any trigger or frame.
 * It fires both triggers with the player's collider, runs four frames while printing each state,
 * and ends by calling each public AssetManager method once.
 */
using System;
using UnityEngine;

// Plays the engine's part: builds the scene's objects, wakes them, sends triggers and frames.
public static class Program
{
    /// <summary>
    /// Makes a bare named object at a point, for the spline nodes, the look target, the camera
    /// point and the fall target.
    /// </summary>
    static Transform At(string name, float x, float y, float z)
    {
        Transform t = new GameObject(name).transform;
        t.position = new Vector3(x, y, z);
        return t;
    }

    public static void Main()
    {
        GameObject managerObj = new GameObject("AssetManager");
        AssetManager assets = managerObj.AddComponent<AssetManager>();
        // Theme, ID and transitionType of each map prefab.
        int[,] maps = { { 1, 1, 0 }, { 1, 2, 0 }, { 1, 3, 2 }, { 2, 1, 0 }, { 2, 2, 1 } };
        assets.MapList = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The name map_<theme>_<id> is the key that getObject takes, as with map_2_1 below.
            MapNode node = new GameObject("map_" + maps[i, 0] + "_" + maps[i, 1]).AddComponent<MapNode>();
            node.ThemeID = maps[i, 0];
            node.ID = maps[i, 1];
            node.transitionType = maps[i, 2];
            assets.MapList[i] = node.gameObject;
        }
        assets.PropCoin = new GameObject("PropCoin");
        assets.ObstacleList1 = new[] { new GameObject("rock"), new GameObject("log") };
        assets.ObstacleList2 = new[] { new GameObject("ice") };
        // Awake is sent only after MapList, PropCoin and the obstacle lists are filled, because
        // the tests show AssetManager's Awake building its pools from them.
        managerObj.SendMessage("Awake");

        GameObject camera = new GameObject("Camera");
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        camera.AddComponent<CameraRotate>();
        SplineController spline = camera.AddComponent<SplineController>();
        spline.nodes = new[] { At("node1", 0, 5, 0), At("node2", 10, 5, 0), At("node3", 10, 5, 10), At("node4", 0, 5, 10) };
        SplineCamera splineCamera = camera.AddComponent<SplineCamera>();
        splineCamera.splineCtrl = spline;
        splineCamera.lookAt = At("lookAt", 5, 0, 5).gameObject;

        GameObject player = new GameObject("Player");
        // The camera tests show that triggers act only on a collider whose object is tagged
        // Player, so without this tag both triggers below would do nothing.
        player.tag = "Player";
        Collider playerCollider = player.AddComponent<Collider>();
        player.AddComponent<PlayerCtrl>();

        GameObject triggerObj = new GameObject("CameraTrigger");
        CameraTrigger trigger = triggerObj.AddComponent<CameraTrigger>();
        trigger.toLevel = 2;
        trigger.rotAngle = 90;
        // The trigger turns the player rotAngle degrees over frams frames. Here 90 / 3 gives
        // PlayerCtrl 30 degrees on each of the first three frames, and frame 4 adds nothing, which
        // leaves forward at (1, 0, 0).
        trigger.frams = 3;
        trigger.cameraTranform = At("cameraPoint", 0, 8, -6);
        GameObject fallObj = new GameObject("FallTrigger");
        fallObj.AddComponent<SetFallCameraPos>().fallTarget = At("fallTarget", 0, -10, 0);

        // Awake sets CameraFollow.self and PlayerCtrl.self before the triggers fire, and OnEnable
        // then starts the spline camera's time at 0.
        camera.SendMessage("Awake");
        player.SendMessage("Awake");
        camera.SendMessage("OnEnable");
        triggerObj.SendMessage("OnTriggerEnter", playerCollider);
        fallObj.SendMessage("OnTriggerEnter", playerCollider);
        // Going by the trigger test, the camera now sits at cameraPoint (0, 8, -6), and the fall
        // target prints by name.
        Console.WriteLine("Level " + follow.curLevel + ", camera at " + camera.transform.position + ", fall target " + follow.fallTarget.gameObject);

        // While isSpline is false, the spline camera leaves the camera where it is on Update.
        follow.isSpline = true;
        for (int frame = 1; frame <= 4; frame++)
        {
            // The spline test shows time growing by deltaTime / 10 over a closed path. Each frame
            // therefore adds 0.125, and frame 4 reaches t = 0.5, which is node2 at (10, 5, 0).
            Time.deltaTime = 1.25f;
            camera.SendMessage("Update");
            player.SendMessage("Update");
            Console.WriteLine("Frame " + frame + ": camera " + camera.transform.position + " facing " + camera.transform.forward + ", player facing " + player.transform.forward);
        }

        // In place of the game's other scripts: each public call of AssetManager once.
        Console.WriteLine("GetMap(1, 2): " + assets.GetMap(1, 2));
        Console.WriteLine("Themes " + assets.GetMaxTheme() + ", theme 1 maps " + assets.GetMaxSubID(1) + ", next " + assets.GetNextMapId(1));
        GameObject map = assets.getObject("map_2_1");
        Console.WriteLine("getObject: " + map + " active " + map.activeSelf);
        assets.addObject(map);
        // The tests show addObject parking a map inactive at (1000, 1000, 1000) under a holder
        // named Map plus its theme, so this prints Map2.
        Console.WriteLine("addObject: " + map + " at " + map.transform.position + " under " + map.transform.parent.gameObject);
        Console.WriteLine("GetObstacle(1): " + assets.GetObstacle(1) + ", GetObstacle(6): " + assets.GetObstacle(6));
        // map_1_3 leads to theme 2, so the first call finds it. No theme 2 map leads to 3, so the
        // second call gives null and logs an error to stderr.
        Console.WriteLine("GetTransitionMap(1, 2): " + assets.GetTransitionMap(1, 2) + ", GetTransitionMap(2, 3): " + assets.GetTransitionMap(2, 3));
        // The tests show coins coming from a ring of 140 pooled copies and PutbackCoin parking one
        // inactive at (1000, 1000, 1000).
        GameObject coin = assets.GetCoin();
        Console.WriteLine("GetCoin(): " + coin + " active " + coin.activeSelf);
        assets.PutbackCoin(coin);
        assets.DestroyCoins(0);
        Console.WriteLine("PutbackCoin: " + coin + " active " + coin.activeSelf + " at " + coin.transform.position);
    }
}
