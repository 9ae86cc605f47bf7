/*
 * Keeps the player's settings, records and stats in PlayerPrefs, the current run's score, and the
 * list of open popups. GetAchieveGameStat(int) answers a SkinTable mission type with the matching
 * record or stat; type 0 gives 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameInfo : MonoSingleton<GameInfo>
{
	public static int PlayCount = 0;

	public List<MsgBox> popupList = new List<MsgBox>();

	public bool ForceNoAds = false;

	public int Score = 0;

	/// <summary>
	/// Stat names by mission type; the types with no name are answered from other records.
	/// </summary>
	static string[] statNames = { null, null, "PLAYGAMES", null, "PLAYDAYS", "REVIVE", null, null, "RACECLEAR" };

	void Awake()
	{
		// Counts each calendar day on which the game is started.
		int today = (int)(DateTime.Now.Date - DateTime.MinValue).TotalDays;
		if (PlayerPrefs.GetInt("LASTDAY", 0) != today)
		{
			PlayerPrefs.SetInt("LASTDAY", today);
			IncreaseGameStat("PLAYDAYS", 1);
		}
	}

	public bool UseVibrate
	{
		get { return PlayerPrefs.GetInt("VIBRATE", 1) == 1; }
		set { PlayerPrefs.SetInt("VIBRATE", value ? 1 : 0); }
	}

	public int BestScore
	{
		get { return PlayerPrefs.GetInt("BESTSCORE", 0); }
		set { PlayerPrefs.SetInt("BESTSCORE", value); }
	}

	public int BestTrack
	{
		get { return PlayerPrefs.GetInt("BESTTRACK", 0); }
		set { PlayerPrefs.SetInt("BESTTRACK", value); }
	}

	public int Star
	{
		get { return PlayerPrefs.GetInt("STAR", 0); }
		set { PlayerPrefs.SetInt("STAR", value); }
	}

	public int RacePlayCount
	{
		get { return PlayerPrefs.GetInt("RACEPLAYCOUNT", 0); }
		set { PlayerPrefs.SetInt("RACEPLAYCOUNT", value); }
	}

	public void IncreaseScore(int score)
	{
		Score += score;
	}

	public void IncreaseGameStat(string name, int value)
	{
		PlayerPrefs.SetInt("STAT_" + name, GetAchieveGameStat(name) + value);
	}

	public int GetAchieveGameStat(string name)
	{
		return PlayerPrefs.GetInt("STAT_" + name, 0);
	}

	public int GetAchieveGameStat(int type)
	{
		switch (type)
		{
			case 1:
				return BestScore;
			case 3:
				return GameLogic.Instance.GetChallengeClearCount(false);
			case 7:
				return GameLogic.Instance.GetChallengeClearCount(true);
			case 6:
				return SkinManager.Instance.GetUnlockedCount();
		}

		if (type <= 0 || type >= statNames.Length)
		{
			return 0;
		}
		return GetAchieveGameStat(statNames[type]);
	}

	public void AddPopup(MsgBox box)
	{
		if (!popupList.Contains(box))
		{
			popupList.Add(box);
		}
	}
}
