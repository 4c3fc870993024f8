/*
 * Pools map segments and coins and hands them out by theme. Awake indexes MapList by theme: the
 * start index of each theme, the first transition map, and the count of ordinary maps. It then
 * starts two coroutines that fill the pools. initObjects instantiates several copies of every map
 * prefab and parks each one through addObject, which files it by name under a per-mapId dictionary
 * and a "MapN" child transform. getObject takes from that pool or instantiates a new copy. The
 * coin pool is a fixed ring of 140 inactive instances that GetCoin walks through.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

//资源管理类，管理地图实体的创建和销毁
public class AssetManager : MonoBehaviour
{
    public static AssetManager self;

    public GameObject[] MapList;
    public GameObject[] ObstacleList1,ObstacleList2,ObstacleList3,ObstacleList4,ObstacleList5;
    public GameObject PropCoin;
    public GameObject PropTreasure;
    public GameObject PropMagnet;
    public GameObject PropAccel;
    public GameObject PropSkate;

	/// <summary>
	/// Indexed by ThemeID - 1, so ThemeID values must lie in 1..6; transition maps are not counted.
	/// </summary>
	private int[] countInTheme = new int[6];  //某个主题的地图数量
    private int[] indexStart = new int[6];  //某个主题开始下标的索引
    private int[] indexTransition = new int[6];//转场地图的下标
    private int countThemes; //主题的个数
    

    private GameObject[] Coins;
    private bool[] CoinUsed;

    public Dictionary<string, List<GameObject>> dics;
    public Dictionary<string, List<GameObject>>[] dicArrys;
    //数组，每个数组中存储相同类型的GAMEOBJ
    Vector3 initLocation;
    /// <summary>
    /// Shared scratch list that receives the TryGetValue result in addObject and getObject.
    /// </summary>
    List<GameObject> tmpList;
    Transform trans;

    /// <summary>
    /// Index of the coin slot handed out most recently; GetCoin starts from the slot after it.
    /// </summary>
    public static int createIndex;
    public static int destroyIndex;

    static int MaxCoinNum = 140;

    void Awake()
    {
        self = this;

        //计算不同种类的物品的数目，和改种类初始创建的物体数量
        MapNode node;
        for (int i = 0; i < MapList.Length; i++)
        {
            node = MapList[i].GetComponent<MapNode>();
            // The map with ID 1 marks where its theme starts, so GetMap assumes each theme's maps
            // sit together in MapList in ID order.
            if (node.ID == 1)
            {//找到没类主题开始的物体的下标
                indexStart[node.ThemeID - 1] = i;
                print("indexStart:" + indexStart[node.ThemeID - 1] + MapList[i]);
            }
            // Records only the first transition map met for each theme; GetTransitionMap scans
            // forward from there.
            if (node.transitionType != 0 && indexTransition[node.ThemeID - 1] == 0)
            {
                indexTransition[node.ThemeID - 1] = i;
                print("indexTransition:" + indexTransition[node.ThemeID - 1]);
            }

			if (node.transitionType == 0)
			{
				countInTheme[node.ThemeID - 1]++;
			}
        }

		// countThemes ends as one more than the highest theme index that has any ordinary maps.
		for (int i = 0; i < countInTheme.Length; i++) 
		{
			print("countInTheme[" + i + "]:" + countInTheme[i]);
			if(countInTheme[i] !=0)
				countThemes = i+1;
		}

        dics = new Dictionary<string, List<GameObject>>();
        dicArrys = new Dictionary<string, List<GameObject>>[6];

        for (int i = 0; i < 6; i++)
            dicArrys[i] = new Dictionary<string, List<GameObject>>();

        initLocation = Vector3.one * 1000f;
        trans = transform;

        StartCoroutine(InitCoin());
        StartCoroutine(initObjects());
    }
    IEnumerator initObjects()
    {
        int len = MapList.Length;
        int num = 0;
        for (int i = 0; i < len; i++)
        {
            MapNode mapnode = MapList[i].GetComponent<MapNode>();
            // Pool size per prefab: 1 for transition maps, 6 or 1 for a few specific theme/ID
            // pairs, and 3 otherwise.
            num = 3;
            if (mapnode.transitionType > 0)
            {
                num = 1;
            }
            else if (mapnode.ThemeID == 5)
            {
                if (mapnode.ID == 2)
                    num = 6;
                else if (mapnode.ID == 1)
                    num = 1;
            }
            else if (mapnode.ThemeID == 3)
            {
                if (mapnode.ID == 1)
                    num = 6;
            }
            else if (mapnode.ThemeID == 1)
            {
                if (mapnode.ID == 2)
                    num = 6;
            }
            else if (mapnode.ThemeID == 2)
            {
                if (mapnode.ID == 4)
                    num = 6;
            }

            for (int j = 0; j < num; j++)
            {
                GameObject obj = (GameObject)Instantiate(MapList[i], initLocation, Quaternion.identity);
                // Yielding after each Instantiate spreads the loading over many frames instead of
                // stalling one.
                yield return 1; //等这一帧加载完
                addObject(obj);

            }
            
            yield return 1; //等这一帧加载完
        }
        yield return 0;
    }
    IEnumerator InitCoin()
    {
        Coins = new GameObject[MaxCoinNum];
        CoinUsed = new bool[MaxCoinNum];
        for (int i = 0; i < MaxCoinNum; i++)
        {
            GameObject newObj = (GameObject)Instantiate(PropCoin, initLocation, Quaternion.identity);
            newObj.name = "coin";
            Coins[i] = newObj;
            CoinUsed[i] = false;

            newObj.SetActiveRecursively(false);
        }

        yield return 1; //等这一帧加载完
    }
    public void PutbackCoin(GameObject coin)
    {
        coin.name = "coin";
        coin.SetActiveRecursively(false);
        coin.transform.position = initLocation;
        coin.transform.parent = trans;
    }

    public GameObject GetCoin()
    {
        // Takes the slot after createIndex, wrapping with the modulo; for example, createIndex 139
        // gives (139 + 1) % 140 = 0.
        int i = 1;
        int start = createIndex;
        while (i <= MaxCoinNum)
        {
            int index = (start + i) % MaxCoinNum;
            CoinUsed[index] = true;
            createIndex = index;
            Coins[index].SetActiveRecursively(true);
            return Coins[index];
        }

        //没有找到！
        return null;
    }

    public void DestroyCoins(int num)
    {

        for (int i = 0; i < MaxCoinNum; i++)
        {
            CoinUsed[i] = false;
        }
    }


   //停用物品
    public void addObject(GameObject _obj)
    {
        // Deactivates and parks the object before filing it, so a pooled object is never visible.
        _obj.SetActiveRecursively(false);
        _obj.transform.position = initLocation;

        // Cuts the name at the first "(" so clones share their prefab's name as the pool key; for
        // example, "a_3_1(Clone)" becomes "a_3_1".
        if (_obj.name.IndexOf("(") > 0)
            _obj.name = _obj.name.Substring(0, _obj.name.IndexOf("("));
        string _tag = _obj.name;

        // The second '_'-separated field must parse as an integer from 1 to 6; "a_3_1" gives mapId
        // 3, parent "Map3" and dicArrys[2].
        int mapId = int.Parse(_tag.Split(new char[] { '_' })[1]);
        print("addObject tag:" + _tag + " mapId:" + mapId);
        Transform parent = trans.FindChild("Map" + mapId);
        if (parent == null)
        {
            parent = (new GameObject("Map" + mapId)).transform;
            parent.parent = trans;
        }

        _obj.transform.parent = parent;

        if (dicArrys[mapId - 1].TryGetValue(_tag, out tmpList))
        {
            // A duplicate return of the same instance is only logged and not added twice.
            if (tmpList.Contains(_obj))
                print(_obj + "already exist");
            else
                tmpList.Add(_obj);
        }
        else
        {
            tmpList = new List<GameObject>();
            tmpList.Add(_obj);
            dicArrys[mapId - 1].Add(_tag, tmpList);
        }
    }
    //获取物体实例
    public GameObject getObject(string _tag)
    {
        GameObject rst;

        int mapId = int.Parse(_tag.Split(new char[] { '_' })[1]);
        print("getObject tag:" + _tag + " mapId:" + mapId);
        if (dicArrys[mapId - 1].TryGetValue(_tag, out tmpList) && tmpList.Count > 0)
        {
            // Takes the oldest pooled instance, detaches it from its "MapN" parent and activates
            // it, but leaves it at its parked position.
            rst = tmpList[0];
            tmpList.RemoveAt(0);
            rst.transform.parent = null;
            rst.SetActiveRecursively(true);
            return rst;
        }

        //没有就要新创建
        for (int i = 0, iMax = MapList.Length; i < iMax; i++)
        {
            if (MapList[i].name == _tag)
            {
                rst = (GameObject)Instantiate(MapList[i], initLocation, Quaternion.identity);
                rst.SetActiveRecursively(true);
                return rst;
            }
        }

        return null;
    }
    
    //返回地图对象
    public GameObject GetMap(int type, int id)
    {
        // For example, a theme starting at index 10 with id 3 gives MapList[12]. This returns the
        // prefab, not an instance.
        int index = indexStart[type - 1] + id - 1;
        return MapList[index];
    }

    //返回主题的数量
    public int GetMaxTheme()
    {
        return 6;
    }

    //返回指定主题的类型
    public int GetMaxSubID(int type)
    {
        return countInTheme[type - 1];
    }
    //获取下一个地图的ID
    public int GetNextMapId(int theme)
    {
        // Random.Range with int arguments excludes the upper bound, so ind falls in 1..count of
        // the theme's ordinary maps.
        int ind = UnityEngine.Random.Range(1, GetMaxSubID(theme) + 1);
        print("GetNextMapId:" + ind);
        return ind;
    }

    /// <summary>
    /// Returns a random obstacle prefab for themes 1 to 5, and null for any other theme.
    /// </summary>
    public GameObject GetObstacle(int theme)
    {
        int num;
        if (theme == 1)
        {
            num = Random.Range(0, ObstacleList1.Length);
            return ObstacleList1[num];
        }
        else if (theme == 2)
        {
            num = Random.Range(0, ObstacleList2.Length);
            return ObstacleList2[num];
        }
        else if (theme == 3)
        {
            num = Random.Range(0, ObstacleList3.Length);
            return ObstacleList3[num];
        }
        else if (theme == 4)
        {
            num = Random.Range(0, ObstacleList4.Length);
            return ObstacleList4[num];
        }
        else if (theme == 5)
        {
            num = Random.Range(0, ObstacleList5.Length);
            return ObstacleList5[num];
        }

        return null;
    }
	//取得转场地图
    public GameObject GetTransitionMap(int curType, int nextType)
    {
        // Scans forward from the current theme's first transition map for the entry that belongs
        // to curType and leads to nextType.
        for (int i = 0; i + indexTransition[curType - 1] < MapList.Length; i++)
        {
            MapNode node = MapList[i + indexTransition[curType-1]].GetComponent<MapNode>();

            if (node.transitionType == nextType && node.ThemeID == curType)
            {
                return MapList[i+indexTransition[curType-1]];
            }
        }
        Debug.LogError("can't find it! Cur:"+curType+" Next:"+nextType);
        return null;
    }

}
