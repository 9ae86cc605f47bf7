/*
 * The rules of a run: the mode, the road's width, the challenge and race track tables (a mission
 * type and target as in SkinTable), which mission is being played, and what happens when a ball
 * reaches the end of the track. A challenge is cleared by reaching its score in its run; the
 * clear is kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLogic : MonoSingleton<GameLogic>
{
	public static GameMode gameMode = GameMode.NORMAL;

	/// <summary>
	/// Each challenge is "Reach {value} point" in one run.
	/// </summary>
	private static Dictionary<int, SkinTable> challengeTable = new Dictionary<int, SkinTable>()
	{
		{1, new SkinTable(1, 1, 10)},
		{2, new SkinTable(2, 1, 20)},
		{3, new SkinTable(3, 1, 40)},
		{4, new SkinTable(4, 1, 70)},
		{5, new SkinTable(5, 1, 100)},
	};

	/// <summary>
	/// Each race track is "Clear race track {key}".
	/// </summary>
	private static Dictionary<int, SkinTable> raceTable = new Dictionary<int, SkinTable>()
	{
		{1, new SkinTable(1, 8, 1)},
		{2, new SkinTable(2, 8, 2)},
		{3, new SkinTable(3, 8, 3)},
		{4, new SkinTable(4, 8, 4)},
		{5, new SkinTable(5, 8, 5)},
	};

	private const string CHALLENGE_CLEAR = "CHALLENGE_{0}";

	public float roadWidth = 1.8f;

	public int missionId = 0;

	public System.Action<Player> onEndReached;

	public float GetRoadWidth()
	{
		return roadWidth;
	}

	public int GetChallengeTableCount()
	{
		return challengeTable.Count;
	}

	public bool IsChallengeCleared(int id)
	{
		return PlayerPrefs.GetInt(string.Format(CHALLENGE_CLEAR, id), 0) == 1;
	}

	public int GetChallengeClearCount()
	{
		int count = 0;
		foreach (var item in challengeTable)
		{
			if (IsChallengeCleared(item.Key))
			{
				count++;
			}
		}
		return count;
	}

	public SkinTable GetInfo(GameMode mode, int id)
	{
		var table = (mode == GameMode.RACE) ? raceTable : challengeTable;
		if (!table.ContainsKey(id))
		{
			return null;
		}
		return table[id];
	}

	public void StartMission(GameMode mode, int id)
	{
		gameMode = mode;
		missionId = id;

		if (mode == GameMode.RACE)
		{
			MonoSingleton<GameInfo>.Instance.RacePlayCount++;
		}
		else
		{
			GameController.bShowChallenge = true;
		}

		ResetStage();
	}

	/// <summary>
	/// Rebuilds the maps for gameMode (a race makes their AI guides) and puts the balls back at the
	/// start; the rivals run only in a race.
	/// </summary>
	public void ResetStage()
	{
		MonoSingleton<StageManager>.Instance.InitMaps();
		MonoSingleton<StageManager>.Instance.Init();
		Player.Instance.Start();
		foreach (var rival in GameController.Instance.rivals)
		{
			rival.gameObject.SetActive(gameMode == GameMode.RACE);
			rival.Start();
		}
	}

	public void SetOnEndReached()
	{
		if (gameMode == GameMode.RACE)
		{
			onEndReached = OnRaceEndReached;
		}
		else
		{
			onEndReached = OnRunEndReached;
		}
	}

	void OnRunEndReached(Player player)
	{
		GameController.Instance.gamestateInGame.End();
	}

	void OnRaceEndReached(Player player)
	{
		if (player != Player.Instance)
		{
			player.IsLive = false;
			return;
		}

		// The track is cleared only when no rival has reached the end first.
		bool first = true;
		foreach (var rival in GameController.Instance.rivals)
		{
			if (rival.gameObject.activeInHierarchy && rival.transform.position.z >= MonoSingleton<StageManager>.Instance.trackLength)
			{
				first = false;
			}
		}
		if (first)
		{
			MonoSingleton<RaceManager>.Instance.StageClear();
		}

		GameController.Instance.gamestateInGame.End();
	}

	public void CheckMission(int score)
	{
		if (gameMode != GameMode.NORMAL || missionId == 0)
		{
			return;
		}

		var info = GetInfo(GameMode.NORMAL, missionId);
		missionId = 0;
		if (info != null && score >= info.value)
		{
			info.ConfirmUnlock(CHALLENGE_CLEAR);
		}
	}
}
