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
	/// Each challenge is "Reach {value} point" in one run: keys 1-15 are classic challenges, and
	/// from SPEED_CHALLENGE_KEY on the same goals are speed challenges, played with the ball
	/// rolling speedChallengeRate times faster.
	/// </summary>
	private static Dictionary<int, SkinTable> challengeTable = new Dictionary<int, SkinTable>()
	{
		{1, new SkinTable(1, 1, 10)},
		{2, new SkinTable(2, 1, 20)},
		{3, new SkinTable(3, 1, 30)},
		{4, new SkinTable(4, 1, 40)},
		{5, new SkinTable(5, 1, 50)},
		{6, new SkinTable(6, 1, 60)},
		{7, new SkinTable(7, 1, 70)},
		{8, new SkinTable(8, 1, 80)},
		{9, new SkinTable(9, 1, 90)},
		{10, new SkinTable(10, 1, 100)},
		{11, new SkinTable(11, 1, 120)},
		{12, new SkinTable(12, 1, 140)},
		{13, new SkinTable(13, 1, 160)},
		{14, new SkinTable(14, 1, 180)},
		{15, new SkinTable(15, 1, 200)},
		{16, new SkinTable(16, 1, 10)},
		{17, new SkinTable(17, 1, 20)},
		{18, new SkinTable(18, 1, 30)},
		{19, new SkinTable(19, 1, 40)},
		{20, new SkinTable(20, 1, 50)},
		{21, new SkinTable(21, 1, 60)},
		{22, new SkinTable(22, 1, 70)},
		{23, new SkinTable(23, 1, 80)},
		{24, new SkinTable(24, 1, 90)},
		{25, new SkinTable(25, 1, 100)},
		{26, new SkinTable(26, 1, 120)},
		{27, new SkinTable(27, 1, 140)},
		{28, new SkinTable(28, 1, 160)},
		{29, new SkinTable(29, 1, 180)},
		{30, new SkinTable(30, 1, 200)},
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
		{6, new SkinTable(6, 8, 6)},
		{7, new SkinTable(7, 8, 7)},
		{8, new SkinTable(8, 8, 8)},
		{9, new SkinTable(9, 8, 9)},
		{10, new SkinTable(10, 8, 10)},
		{11, new SkinTable(11, 8, 11)},
		{12, new SkinTable(12, 8, 12)},
		{13, new SkinTable(13, 8, 13)},
		{14, new SkinTable(14, 8, 14)},
		{15, new SkinTable(15, 8, 15)},
		{16, new SkinTable(16, 8, 16)},
		{17, new SkinTable(17, 8, 17)},
		{18, new SkinTable(18, 8, 18)},
		{19, new SkinTable(19, 8, 19)},
		{20, new SkinTable(20, 8, 20)},
		{21, new SkinTable(21, 8, 21)},
		{22, new SkinTable(22, 8, 22)},
		{23, new SkinTable(23, 8, 23)},
		{24, new SkinTable(24, 8, 24)},
		{25, new SkinTable(25, 8, 25)},
		{26, new SkinTable(26, 8, 26)},
		{27, new SkinTable(27, 8, 27)},
		{28, new SkinTable(28, 8, 28)},
		{29, new SkinTable(29, 8, 29)},
		{30, new SkinTable(30, 8, 30)},
	};

	private const string CHALLENGE_CLEAR = "CHALLENGE_{0}";

	private const int SPEED_CHALLENGE_KEY = 16;

	public float speedChallengeRate = 1.5f;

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

	public bool IsSpeedChallenge(int id)
	{
		return id >= SPEED_CHALLENGE_KEY;
	}

	/// <summary>
	/// How many times faster the balls roll: speedChallengeRate in a speed challenge, else 1.
	/// </summary>
	public float GetSpeedRate()
	{
		return (gameMode == GameMode.NORMAL && IsSpeedChallenge(missionId)) ? speedChallengeRate : 1.0f;
	}

	public int GetChallengeClearCount()
	{
		return GetChallengeClearCount(false) + GetChallengeClearCount(true);
	}

	public int GetChallengeClearCount(bool speed)
	{
		int count = 0;
		foreach (var item in challengeTable)
		{
			if (IsSpeedChallenge(item.Key) == speed && IsChallengeCleared(item.Key))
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
			GameInfo.Instance.RacePlayCount++;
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
		StageManager.Instance.InitMaps();
		StageManager.Instance.Init();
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
			if (rival.gameObject.activeInHierarchy && rival.transform.position.z >= StageManager.Instance.trackLength)
			{
				first = false;
			}
		}
		if (first)
		{
			RaceManager.Instance.StageClear();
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
