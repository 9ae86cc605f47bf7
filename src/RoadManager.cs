/*
 * Keeps the player's chosen track style alive across scenes and reports which styles are unlocked
 * or newly unlocked. The static table pairs each style key with its unlock rule, and roadList
 * holds the matching RoadInfo prefabs at index key minus one. Awake restores the saved id from
 * "ROADID" (default 1), spawns that prefab as curRoadInfo, then sets every table entry's
 * unlockname. SetSkin swaps the prefab, asks StageManager to reapply road materials, then saves
 * the id.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadManager : MonoSingleton<RoadManager> {
	/// <summary>
	/// Each entry is key, mission type, target value. For example, key 7 is type 4 with value 2,
	/// shown as "Play 2 days". Key 1 has value 0, so IsNewUnlocked never flags it.
	/// </summary>
	private static Dictionary<int, SkinTable> table = new Dictionary<int, SkinTable>()
	{
		{1, new SkinTable(1, 0, 0)},
		{2, new SkinTable(2, 3, 1)},
		{3, new SkinTable(3, 3, 5)},
		{4, new SkinTable(4, 3, 8)},
		{5, new SkinTable(5, 3, 12)},
		{6, new SkinTable(6, 3, 15)},
		{7, new SkinTable(7, 4, 2)},
		{8, new SkinTable(8, 4, 3)},
		{9, new SkinTable(9, 4, 5)},
		{10, new SkinTable(10, 4, 7)},
		{11, new SkinTable(11, 4, 14)},
		{12, new SkinTable(12, 4, 21)},
		{13, new SkinTable(13, 2, 100)},
		{14, new SkinTable(14, 2, 120)},
		{15, new SkinTable(15, 2, 150)},
	};

	private const string NEW_UNLOCK_SKIN = "UNLOCKEDROAD_{0}";

	public RoadInfo[] roadList;

	public int roadId = 0;

	public RoadInfo curRoadInfo;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);

		roadId = PlayerPrefs.GetInt("ROADID", 1);
		Init();

		foreach (var item in table)
		{
			item.Value.unlockname = NEW_UNLOCK_SKIN;
		}
	}

	void Init()
	{
		if (curRoadInfo != null)
		{
			Destroy(curRoadInfo.gameObject);
		}
		curRoadInfo = Instantiate(roadList[roadId - 1], transform);
	}

	public void SetSkin(int id)
	{
		if (id > roadList.Length)
		{
			return;
		}

		roadId = id;
		Init();

		StageManager.Instance.ApplyRoadMaterial();

		PlayerPrefs.SetInt("ROADID", roadId);
	}

	public RoadInfo GetInfo(int id)
	{
		if (id > roadList.Length)
		{
			return null;
		}

		if (id < 0)
		{
			return null;
		}

		return roadList[id - 1];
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
		// Table keys start at 1, so 0 means no newly unlocked style.
		return 0;
	}
}
