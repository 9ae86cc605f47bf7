/*
 * Keeps a named ObjectPool for each spawned game object and effect, and survives scene loads. Init
 * must run before GetObject: it destroys any existing pools, maps each pool name to a prefab taken
 * from the current skin in SkinManager or from this object's own fields, then builds and fills one
 * child pool per entry. Callers borrow with GetObject and return with PushObject under the same
 * name. Because skin prefabs are read during Init, the pools keep the prefabs of whichever skin
 * was current at that call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ObjectManager : MonoSingleton<ObjectManager>
{
	/// <summary>
	/// True until the first Init finishes; ObjectPool.Initialize hides its new items after a short
	/// delay only while this is set, so only the first build does that.
	/// </summary>
	public static bool usePreShow = true;

    #region Prefabs

    public GameObject dash;
    public GameObject fxSplash;
    public GameObject fxBallGlow;
    public GameObject fxGlowParticle;

	public GameObject fxPoint;

    // string key , GameObject value
	static Dictionary<string, GameObject> prefabDict = new Dictionary<string, GameObject>();

    // string key , ObjectPool value
    Dictionary<string, ObjectPool> poolList = new Dictionary<string, ObjectPool>();

    #endregion

    void Awake()
    {        
		DontDestroyOnLoad (gameObject);
    }

	/// <summary>
	/// Every name in Init's pool list has an entry here; GetPrefab throws for any name that is
	/// missing.
	/// </summary>
	void InitPrefabs()
	{
		prefabDict["RedSphere"] = SkinManager.Instance.curSkinInfo.ball1;
		prefabDict["GreenSphere"] = SkinManager.Instance.curSkinInfo.ball2;
		prefabDict["YellowSphere"] = SkinManager.Instance.curSkinInfo.ball3;
		prefabDict["Jump_Box_Red"] = SkinManager.Instance.curSkinInfo.jumpbox1;
		prefabDict["Jump_Box_Green"] = SkinManager.Instance.curSkinInfo.jumpbox2;
		prefabDict["Jump_Box_Yellow"] = SkinManager.Instance.curSkinInfo.jumpbox3;
		prefabDict["RedCombo"] = SkinManager.Instance.curSkinInfo.combo1;
		prefabDict["GreenCombo"] = SkinManager.Instance.curSkinInfo.combo2;
		prefabDict["YellowCombo"] = SkinManager.Instance.curSkinInfo.combo3;
		prefabDict["ComboLR"] = SkinManager.Instance.curSkinInfo.comboLR;
		prefabDict["BallLR"] = SkinManager.Instance.curSkinInfo.ballLR;
		prefabDict["Dash"] = dash;
		prefabDict["FxSplash"] = fxSplash;
		prefabDict["FxBallGlow"] = fxBallGlow;
		prefabDict["FxGlowParticle"] = fxGlowParticle;
	}
    public void Init()
    {
		Clear();

		InitPrefabs();

        // Counts are starting sizes; a pool that runs dry builds more on demand. For example, the
        // first 30 RedSphere requests are served from pre-built items.
        PoolInfo[] poolInfo = {
		    new PoolInfo(){name="RedSphere", count=30},
            new PoolInfo(){name="GreenSphere", count=30},
            new PoolInfo(){name="YellowSphere", count=30},
            new PoolInfo(){name="Jump_Box_Red", count=30},
            new PoolInfo(){name="Jump_Box_Green", count=30},
            new PoolInfo(){name="Jump_Box_Yellow", count=30},
            new PoolInfo(){name="GreenCombo", count=10},
            new PoolInfo(){name="RedCombo", count=10},
            new PoolInfo(){name="YellowCombo", count=10},
            new PoolInfo(){name="ComboLR", count=30},
            new PoolInfo(){name="BallLR", count=30},
            new PoolInfo(){name="Dash", count=10},
            new PoolInfo(){name="FxSplash", count=5},
            new PoolInfo(){name="FxBallGlow", count=5},
            new PoolInfo(){name="FxGlowParticle", count=5}
		};

        foreach (PoolInfo info in poolInfo)
        {
            GameObject go = new GameObject();
            go.transform.SetParent(transform);
            // Pool holders sit at x = -1000 under this object, and their items are also placed at
            // x = -1000.
            go.transform.localPosition = new Vector3(-1000f, 0f, 0f);
            go.AddComponent<ObjectPool>();
            go.name = info.name;
			go.GetComponent<ObjectPool>().poolCount = info.count;
            poolList.Add(info.name, go.GetComponent<ObjectPool>());
        }

        // Prefab and item name are set before Initialize, because Initialize instantiates the
        // prefab and names each copy.
        foreach (KeyValuePair<string, ObjectPool> pair in poolList)
        {
			ObjectPool objectPool = pair.Value;
			objectPool.prefab = GetPrefab (pair.Key);
			objectPool.poolItemName = pair.Key;
			objectPool.Initialize(objectPool.transform);
        }

		usePreShow = false;
    }

    public void Clear()
    {
        foreach (KeyValuePair<string, ObjectPool> pair in poolList)
        {
            // Destroying a holder also destroys every object still parented under it.
            Destroy(pair.Value.gameObject);
        }

        poolList.Clear();
        prefabDict.Clear();
    }

    GameObject GetPrefab(string name)
    {
        return prefabDict[name];
    }

    public GameObject GetObject(string name)
    {
        // An unknown name gives null here and is ignored by PushObject, rather than raising an
        // error.
        if (poolList.ContainsKey(name))
        {
			return poolList[name].PopFromPool();
        }
		return null;

    }

    public void PushObject(string name, GameObject obj)
    {
        if (poolList.ContainsKey(name))
        {
			poolList[name].PushToPool(obj);
        }
    }

    /// <summary>
    /// Only idle items in each pool are hidden.
    /// </summary>
    public void HideAll()
    {
        foreach (KeyValuePair<string, ObjectPool> pair in poolList)
        {
            pair.Value.HideAll();
        }
    }

    public class PoolInfo
    {
        public string name { get; set; }

        public int count { get; set; }
    }
}
