/*
 * Checks AssetManager against a catalogue of thirteen map prefabs over themes 1, 2, 3 and 5, with
 * one obstacle per list and a coin prefab. The constructor fills the public fields and then sends
 * Awake, which builds the pools. Each test reads those pools through Pool, which reaches into
 * dicArrys. The tests cover lookups by theme, pooling on Awake, handing out and parking maps, the
 * ring of coins, obstacles by theme, and transition lookups with their logged failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The statics (self, createIndex) are shared, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AssetManagerTests
{
    /// <summary>
    /// Where parked objects are expected to sit, inactive, while they wait in a pool or the coin
    /// ring.
    /// </summary>
    static readonly Vector3 parked = new Vector3(1000, 1000, 1000);
    /// <summary>
    /// Keeps each theme's single obstacle so the tests can check that GetObstacle returns that
    /// exact object.
    /// </summary>
    GameObject[] obstacles = new GameObject[5];
    AssetManager manager;

    /// <summary>
    /// Builds a map prefab named map_&lt;theme&gt;_&lt;id&gt;, matching the keys that getObject and
    /// Pool use.
    /// </summary>
    static GameObject Map(int theme, int id, int transition = 0)
    {
        GameObject map = new GameObject("map_" + theme + "_" + id);
        MapNode node = map.AddComponent<MapNode>();
        node.ThemeID = theme;
        node.ID = id;
        node.transitionType = transition;
        return map;
    }

    // Theme 2 has more transition maps than regular maps; theme 3 is last in MapList.
    public AssetManagerTests()
    {
        GameObject obj = new GameObject("AssetManager");
        manager = obj.AddComponent<AssetManager>();
        manager.MapList = new[]
        {
            Map(1, 1), Map(1, 2), Map(1, 3), Map(1, 4, 2), Map(1, 5, 3),
            Map(2, 1), Map(2, 2, 1), Map(2, 3, 3),
            Map(5, 1), Map(5, 2),
            Map(3, 1), Map(3, 2), Map(3, 3, 1),
        };
        manager.PropCoin = new GameObject("PropCoin");
        for (int i = 0; i < 5; i++)
        {
            obstacles[i] = new GameObject("obstacle" + (i + 1));
            // ObstacleList1 to ObstacleList5 are set by name through reflection, so the field
            // names must stay in that form.
            typeof(AssetManager).GetField("ObstacleList" + (i + 1)).SetValue(manager, new[] { obstacles[i] });
        }
        // Sent last, because Awake builds its pools from the fields set above.
        obj.SendMessage("Awake");
    }

    List<GameObject> Pool(string name)
    {
        // The fifth character of the name is the theme digit: "map_3_1"[4] is '3', which gives
        // pool index 2. This only works for themes 1 to 9.
        return manager.dicArrys[name[4] - '1'][name];
    }

    [Fact]
    public void CatalogueIndexesMapsByTheme()
    {
        Assert.Same(manager.MapList[6], manager.GetMap(2, 2));
        Assert.Same(manager.MapList[11], manager.GetMap(3, 2));
        // Expects 6 even though MapList holds no theme 4 or 6 maps.
        Assert.Equal(6, manager.GetMaxTheme());
        // Theme 1 has regular maps 1 to 3; maps 4 and 5 carry a transitionType, so they are not
        // counted.
        Assert.Equal(3, manager.GetMaxSubID(1));
        HashSet<int> ids = new HashSet<int>();
        // After 200 draws, the chance that one of the three ids never appears is about 3 ×
        // (2/3)^200, which is negligible.
        for (int i = 0; i < 200; i++)
            ids.Add(manager.GetNextMapId(1));
        Assert.Equal(new HashSet<int> { 1, 2, 3 }, ids);
    }

    [Fact]
    public void AwakePoolsCopiesOfEveryMap()
    {
        Assert.Equal(3, Pool("map_1_1").Count);
        Assert.Equal(6, Pool("map_1_2").Count);
        Assert.Single(Pool("map_1_4"));
        Assert.Single(Pool("map_5_1"));
        Assert.Equal(6, Pool("map_5_2").Count);
        Assert.Equal(6, Pool("map_3_1").Count);
        // Pooled copies keep the prefab's name with no "(Clone)" suffix, and sit under a holder
        // named Map3 that hangs from the manager.
        GameObject copy = Pool("map_3_1")[0];
        Assert.Equal("map_3_1", copy.name);
        Assert.False(copy.activeSelf);
        Assert.Equal(parked, copy.transform.position);
        Assert.Equal("Map3", copy.transform.parent.gameObject.name);
        Assert.Same(manager.transform, copy.transform.parent.parent);
    }

    [Fact]
    public void GetObjectHandsOutPooledThenFreshCopies()
    {
        // map_2_2 is a transition map with one pooled copy, so the first call takes it and empties
        // the pool.
        GameObject oldest = Pool("map_2_2")[0];
        GameObject obj = manager.getObject("map_2_2");
        Assert.Same(oldest, obj);
        Assert.True(obj.activeSelf);
        Assert.Null(obj.transform.parent);
        Assert.Empty(Pool("map_2_2"));

        // Once the pool is empty, a new Instantiate copy is handed out and keeps its "(Clone)"
        // name.
        GameObject fresh = manager.getObject("map_2_2");
        Assert.NotSame(obj, fresh);
        Assert.Equal("map_2_2(Clone)", fresh.name);
        Assert.True(fresh.activeSelf);

        Assert.Null(manager.getObject("map_1_99"));
    }

    [Fact]
    public void AddObjectParksAnObjectOnce()
    {
        // The first call empties map_1_4's one-copy pool, so the second call gives a fresh clone.
        // Adding that clone twice must still leave a single pool entry, renamed to the prefab's
        // name.
        manager.getObject("map_1_4");
        GameObject fresh = manager.getObject("map_1_4");
        manager.addObject(fresh);
        manager.addObject(fresh);
        Assert.Equal("map_1_4", fresh.name);
        Assert.False(fresh.activeSelf);
        Assert.Equal(parked, fresh.transform.position);
        Assert.Equal("Map1", fresh.transform.parent.gameObject.name);
        Assert.Equal(new[] { fresh }, Pool("map_1_4"));
    }

    [Fact]
    public void CoinsAreHandedOutInTurnAndParkedAgain()
    {
        // Starting at the last slot shows that GetCoin hands out slot 139 and wraps the index to
        // 0, so 140 calls return 140 distinct coins before the first comes round again.
        AssetManager.createIndex = 139;
        GameObject first = manager.GetCoin();
        Assert.Equal(0, AssetManager.createIndex);
        HashSet<GameObject> coins = new HashSet<GameObject> { first };
        for (int i = 1; i < 140; i++)
            coins.Add(manager.GetCoin());
        Assert.Equal(140, coins.Count);
        Assert.Same(first, manager.GetCoin());
        Assert.True(first.activeSelf);
        Assert.Equal("coin", first.name);

        // The coin is renamed so the test can see PutbackCoin restore the name coin.
        first.name = "taken";
        manager.PutbackCoin(first);
        Assert.Equal("coin", first.name);
        Assert.False(first.activeSelf);
        Assert.Equal(parked, first.transform.position);
        Assert.Same(manager.transform, first.transform.parent);

        manager.DestroyCoins(140);
        // CoinUsed is private, so reflection reads it to check that DestroyCoins(140) cleared
        // every flag.
        bool[] used = (bool[])typeof(AssetManager).GetField("CoinUsed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
        Assert.DoesNotContain(true, used);
    }

    [Fact]
    public void ObstaclesComeFromTheThemesList()
    {
        for (int theme = 1; theme <= 5; theme++)
            Assert.Same(obstacles[theme - 1], manager.GetObstacle(theme));
        Assert.Null(manager.GetObstacle(6));
    }

    [Fact]
    public void TransitionMapsAreFoundOrLogged()
    {
        // MapList[4] is map_1_5, which leads to theme 3; MapList[7] is map_2_3, which also leads
        // to 3.
        Assert.Same(manager.MapList[4], manager.GetTransitionMap(1, 3));
        Assert.Same(manager.MapList[7], manager.GetTransitionMap(2, 3));

        TextWriter stderr = Console.Error;
        StringWriter log = new StringWriter();
        // Stderr is captured because Debug.LogError writes there. The finally block restores it
        // even if the assertion throws.
        Console.SetError(log);
        try
        {
            Assert.Null(manager.GetTransitionMap(3, 2));
        }
        finally
        {
            Console.SetError(stderr);
        }
        // Theme 3's only transition map leads to 1, so a request for 2 fails and logs both themes.
        Assert.Contains("can't find it! Cur:3 Next:2", log.ToString());
    }
}
