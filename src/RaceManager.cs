/*
 * Keeps the race track to play next ("RACESTAGE", from 1) and the count of tracks cleared. A
 * cleared track moves on to the next; once the last one is cleared, IsLastStageCleared is true.
 */
using UnityEngine;

public class RaceManager : MonoSingleton<RaceManager>
{
	public int curStageId
	{
		get { return PlayerPrefs.GetInt("RACESTAGE", 1); }
		set { PlayerPrefs.SetInt("RACESTAGE", value); }
	}

	public bool IsLastStageCleared()
	{
		return GameInfo.Instance.GetAchieveGameStat("RACECLEAR") >= curStageId;
	}

	public void StageClear()
	{
		if (IsLastStageCleared())
		{
			return;
		}

		GameInfo.Instance.IncreaseGameStat("RACECLEAR", 1);
		if (GameLogic.Instance.GetInfo(GameMode.RACE, curStageId + 1) != null)
		{
			curStageId++;
		}
	}
}
