/*
 * Keeps the chosen ball skin alive across scenes and reports which skins are unlocked or newly
 * unlocked, like the track manager but with its own PlayerPrefs keys. Skin keys map to skinList at
 * index key minus one. Awake restores "SKINID" (default 1), spawns the chosen SkinInfo as
 * curSkinInfo, initializes ObjectManager, then sets every table entry's unlockname. SetSkin swaps
 * the skin and rebuilds stage, objects and player in a fixed order before saving the id.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinManager : MonoSingleton<SkinManager> {
	/// <summary>
	/// Keys 1 and 2 have value 0, so IsNewUnlocked never flags them. The rest need a stat: for
	/// example, key 4 is type 1 with value 200 ("Reach 200 point"), and key 19 is type 8 with value
	/// 3 ("Clear race track 3").
	/// </summary>
	private static Dictionary<int, SkinTable> table = new Dictionary<int, SkinTable>()
	{
		{1, new SkinTable(1, 0, 0)},
		{2, new SkinTable(2, 0, 0)},
		{3, new SkinTable(3, 1, 100)},
		{4, new SkinTable(4, 1, 200)},
		{5, new SkinTable(5, 1, 500)},
		{6, new SkinTable(6, 1, 1000)},
		{7, new SkinTable(7, 2, 20)},
		{8, new SkinTable(8, 2, 30)},
		{9, new SkinTable(9, 2, 40)},
		{10, new SkinTable(10, 2, 50)},
		{11, new SkinTable(11, 2, 80)},
		{12, new SkinTable(12, 5, 3)},
		{13, new SkinTable(13, 5, 5)},
		{14, new SkinTable(14, 5, 10)},
		{15, new SkinTable(15, 5, 15)},
		{16, new SkinTable(16, 7, 5)},
		{17, new SkinTable(17, 7, 10)},
		{18, new SkinTable(18, 7, 15)},
		{19, new SkinTable(19, 8, 3)},
		{20, new SkinTable(20, 8, 5)},
		{21, new SkinTable(21, 8, 10)},
		{22, new SkinTable(22, 8, 15)},
		{23, new SkinTable(23, 8, 20)},
		{24, new SkinTable(24, 8, 30)},
	};

	/// <summary>
	/// Maps each skin key from 1 to 24 to a list of other skin keys, and no list contains its own
	/// key. Keys fall into groups that list one another; for example, key 2's list is 3, 4, 12, 19,
	/// 20.
	/// </summary>
	public static Dictionary<int, List<int>> aiSkinList = new Dictionary<int, List<int>>()
	{
		{1, new List<int>(){7, 8, 9, 11, 13, 15, 16, 17, 18} },
		{2, new List<int>(){3, 4, 12, 19, 20} },
		{3, new List<int>(){2, 4, 12, 19, 20} },
		{4, new List<int>(){2, 3, 12, 19, 20} },
		{5, new List<int>(){6, 10, 14, 21, 22, 23, 24} },
		{6, new List<int>(){5, 10, 14, 21, 22, 23, 24} },
		{7, new List<int>(){1, 8, 9, 11, 13, 15, 16, 17, 18} },
		{8, new List<int>(){7, 1, 9, 11, 13, 15, 16, 17, 18} },
		{9, new List<int>(){7, 8, 1, 11, 13, 15, 16, 17, 18} },
		{10, new List<int>(){6, 5, 14, } },
		{11, new List<int>(){7, 8, 9, 1, 13, 15, 16, 17, 18} },
		{12, new List<int>(){2, 3, 4, } },
		{13, new List<int>(){7, 8, 9, 11, 1, 15, 16, 17, 18} },
		{14, new List<int>(){6, 10, 5} },
		{15, new List<int>(){7, 8, 9, 11, 13, 1, 16, 17, 18} },
		{16, new List<int>(){7, 8, 9, 11, 13, 15, 1, 17, 18} },
		{17, new List<int>(){7, 8, 9, 11, 13, 15, 16, 1, 18} },
		{18, new List<int>(){7, 8, 9, 11, 13, 15, 16, 17, 1} },
		{19, new List<int>(){2, 3, 4, 12, 20} },
		{20, new List<int>(){2, 3, 4, 12, 19} },
		{21, new List<int>(){5, 6, 10, 14, 24, 22, 23} },
		{22, new List<int>(){5, 6, 10, 14, 21, 24, 23} },
		{23, new List<int>(){5, 6, 10, 14, 21, 22, 24} },
		{24, new List<int>(){5, 6, 10, 14, 21, 22, 23} },
	};

	private const string NEW_UNLOCK_SKIN = "UNLOCKEDSKIN_{0}";

	public SkinInfo[] skinList;

	public int skinId = 0;

	public SkinInfo curSkinInfo;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);

		skinId = PlayerPrefs.GetInt("SKINID", 1);
		// Init runs before ObjectManager.Init, so curSkinInfo already holds the restored skin when
		// ObjectManager initializes.
		Init();
		ObjectManager.Instance.Init();

		foreach (var item in table)
		{
			item.Value.unlockname = NEW_UNLOCK_SKIN;
		}
	}

	void Init()
	{
		if (curSkinInfo != null)
		{
			Destroy(curSkinInfo.gameObject);
		}
		// The copy is a child of this persistent object, so it survives scene loads. The previous
		// copy is destroyed first, so the manager holds only one.
		curSkinInfo = Instantiate(skinList[skinId - 1], transform);
	}

	public void SetSkin(int id)
	{
		if (id > skinList.Length)
		{
			return;
		}

		skinId = id;
		Init();

		// After Init has replaced curSkinInfo, the maps are rebuilt and usePreShow is set before
		// ObjectManager.Init; StageManager.Init and Player.Start follow.
		StageManager.Instance.InitMaps();
		ObjectManager.usePreShow = true;
		ObjectManager.Instance.Init();
		StageManager.Instance.Init();
		Player.Instance.Start();

		// Marks the UI skin view as changed; the choice is saved only after everything is rebuilt.
		UI.Instance.skin.hasChanged = true;

		PlayerPrefs.SetInt("SKINID", skinId);
	}

	public SkinInfo GetSkinInfo(int id)
	{
		if (id > skinList.Length)
		{
			return null;
		}

		if (id < 0)
		{
			return null;
		}

		return skinList[id - 1];
	}

	public SkinTable GetTable(int id)
	{
		if (!table.ContainsKey(id))
		{
			return null;
		}

		return table[id];
	}

	public int GetMaxCount()
	{
		return table.Count;
	}

	public int GetUnlockedCount()
	{
		int count = 0;
		foreach (var item in table)
		{
			if (item.Value.IsUnlocked())
			{
				count++;
			}
		}
		return count;
	}

	public int HasNewUnlockSkin()
	{
		int value = 0;
		foreach (var item in table)
		{
			if (item.Value.IsNewUnlocked(NEW_UNLOCK_SKIN))
			{
				value++;
			}
		}
		return value;
	}

	public void ConfirmNewUnlockSkin()
	{
		foreach (var item in table)
		{
			if (item.Value.IsNewUnlocked(NEW_UNLOCK_SKIN))
			{
				item.Value.ConfirmUnlock(NEW_UNLOCK_SKIN);
			}
		}
	}

	public int GetNewUnlockSkinId()
	{
		foreach (var item in table)
		{
			if (item.Value.IsNewUnlocked(NEW_UNLOCK_SKIN))
			{
				return item.Value.key;
			}
		}
		return 0;
	}
}
