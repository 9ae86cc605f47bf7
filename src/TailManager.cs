/*
 * Keeps the player's chosen trail across scenes, as RoadManager keeps the road style. The trails
 * are bought with stars; tailList holds the TailInfo prefabs at index key minus one, and the
 * player wears a copy of the chosen one. The choice is saved in "TAILID" (default 1).
 */
using System.Collections.Generic;
using UnityEngine;

public class TailManager : MonoSingleton<TailManager> {
	/// <summary>
	/// Each entry is key, mission type, target value. Type 0 is a trail bought with stars, and the
	/// value is its price; key 1 costs nothing, so it is unlocked from the start.
	/// </summary>
	private static Dictionary<int, SkinTable> table = new Dictionary<int, SkinTable>()
	{
		{1, new SkinTable(1, 0, 0)},
		{2, new SkinTable(2, 0, 100)},
		{3, new SkinTable(3, 0, 200)},
		{4, new SkinTable(4, 0, 300)},
		{5, new SkinTable(5, 0, 500)},
	};

	private const string NEW_UNLOCK_SKIN = "UNLOCKEDTAIL_{0}";

	public TailInfo[] tailList;

	public int tailId = 0;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);

		tailId = PlayerPrefs.GetInt("TAILID", 1);

		foreach (var item in table)
		{
			item.Value.unlockname = NEW_UNLOCK_SKIN;
		}
	}

	public void SetSkin(int id)
	{
		if (id > tailList.Length)
		{
			return;
		}

		tailId = id;

		// The player puts on the new trail.
		Player.Instance.Start();

		PlayerPrefs.SetInt("TAILID", tailId);
	}

	public TailInfo GetInfo(int id)
	{
		if (id > tailList.Length)
		{
			return null;
		}

		if (id < 0)
		{
			return null;
		}

		return tailList[id - 1];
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
}
