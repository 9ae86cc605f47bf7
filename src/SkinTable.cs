/*
 * Describes one unlockable item by its key, a mission type and a target value, and answers
 * progress and unlock questions by passing type to GameInfo's achievement stat lookup. Seen flags
 * are PlayerPrefs ints whose key is a format pattern filled with the item key. For example,
 * "UNLOCKEDSKIN_{0}" with key 5 becomes "UNLOCKEDSKIN_5".
 */
using UnityEngine;

public class SkinTable
{
	public int key;
	public int type;
	public int value;

	public string unlockname = string.Empty;

	public static string[] missionDesc = {
		string.Empty,
		"Reach {0} point",
		"Play {0} games",
		"Clear {0} classic challenges",
		"Play {0} days",
		"Use {0} revive chances",
		"Unlock {0} skins",
		"Clear {0} speed challenges",
		"Clear race track {0}",
	};

	public SkinTable(int _key, int _type, int _value)
	{
		key = _key;
		type = _type;
		value = _value;
	}

	public string GetDesc()
	{
		// Types past the end of missionDesc give an empty string. Type 1 with value 100 gives
		// "Reach 100 point".
		if (missionDesc.Length > type)
		{
			return string.Format(missionDesc[type], value);
		}

		return string.Empty;
	}

	public int GetAchieveCount()
	{
		return GameInfo.Instance.GetAchieveGameStat(type);
	}

	public string GetAchieveString()
	{
		int achieveCount = GameInfo.Instance.GetAchieveGameStat(type);
		return string.Format("{0}/{1}", achieveCount, value);
	}

	public float GetAchieveRate()
	{
		int achieveCount = GameInfo.Instance.GetAchieveGameStat(type);
		float rate = achieveCount / (float)value;
		// The rate is capped at 1. For example, 150 of 100 points gives 1.0, while 50 of 100 gives
		// 0.5.
		if (rate > 1.0f)
		{
			rate = 1.0f;
		}
		return rate;
	}

	public bool IsUnlocked()
	{
		if (type == 0 && value > 0)
		{
			if (unlockname.Length > 0 && PlayerPrefs.GetInt(string.Format(unlockname, key), 0) == 1)
			{
				return true;
			}
		}

		int achieveCount = GameInfo.Instance.GetAchieveGameStat(type);
		if (achieveCount >= value)
		{
			return true;
		}

		return false;
	}

	public bool IsNewUnlocked(string name)
	{
		if (!IsUnlocked())	return false;
		if (value == 0) return false;

		// A stored 1 means the player has already seen this unlock.
		return PlayerPrefs.GetInt(string.Format(name, key), 0) != 1;
	}

	public void ConfirmUnlock(string name)
	{
		PlayerPrefs.SetInt(string.Format(name, key), 1);
	}

	public void ConfirmUnlock()
	{
		PlayerPrefs.SetInt(string.Format(unlockname, key), 1);
	}
}
