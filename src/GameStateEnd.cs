/*
 * After a run: Begin keeps the score, best score, best track and stars, counts a cleared
 * challenge, reports the score and shows the result. A bought heart lets the run go on from where
 * it stopped; OnGoMain closes the run's and the list screens, rebuilds the stage and begins the
 * ready state again.
 */
using UnityEngine;

public class GameStateEnd : GameState
{
	public override void Begin()
	{
		var info = GameInfo.Instance;
		int score = info.Score;
		if (score > info.BestScore)
		{
			info.BestScore = score;
		}

		int track = StageManager.Instance.GetTrack(Player.Instance.transform.position.z);
		if (track > info.BestTrack)
		{
			info.BestTrack = track;
		}

		// One star for every ten points of the run.
		info.Star += score / 10;

		GameLogic.Instance.CheckMission(score);
		GameCenter.ReportScore(score);

		UI.Instance.ingame.ShowResult();
	}

	public void OnBuyReviveLifeSuccess()
	{
		if (GameController.Instance.curState != this)
		{
			return;
		}

		GameInfo.Instance.IncreaseGameStat("REVIVE", 1);
		UI.Instance.ingame.result.SetActive(false);
		GameController.Instance.curState = GameController.Instance.gamestateInGame;

		// The player rolls on through the ball that ended the run.
		Player.Instance.IsLive = true;
		Player.Instance.invincibleTime = 1.0f;
	}

	public void OnGoMain()
	{
		UI.Instance.ingame.gameObject.SetActive(false);
		UI.Instance.skin.gameObject.SetActive(false);
		UI.Instance.road.gameObject.SetActive(false);
		UI.Instance.tail.gameObject.SetActive(false);

		if (GameInfo.Instance.ForceNoAds)
		{
			GameInfo.Instance.ForceNoAds = false;
		}
		else if (GameController.Instance.curState == this)
		{
			VoodooSauce.ShowInterstitial();
		}

		GameLogic.gameMode = GameMode.NORMAL;
		GameLogic.Instance.ResetStage();

		UI.Instance.ready.ShowRatePopup();
		GameController.Instance.StartShowBannerTimer();

		End();
	}
}
