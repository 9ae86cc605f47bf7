/*
 * Ready-screen game state. Begin shows the ready UI, fading in on every visit after the first, and
 * requests a cross-promo once at least one game has been played. End hides the UI, sets the
 * in-game state as next and records the start of a play.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using DG.Tweening;
using main;

public class GameStateReady : GameState
{
	public static bool bShowFade = false;

	public override void Begin()
	{
		// The first Begin only sets the flag, so the fade is skipped on that visit.
		if( !bShowFade)
		{
			bShowFade = true;
		}
		else
		{
			UI.Instance.fade.In(0.5f);
		}
		UI.Instance.ready.gameObject.SetActive(true);
		UI.Instance.ready.Show();

		if( GameInfo.PlayCount > 0)
		{
			VoodooSauce.ShowCrossPromo((AssetModel model) =>
			{
				dcUtil.Log("Success to ShowCrossPromo");
			},
			() =>
			{
				dcUtil.Log("Fail to ShowCrossPromo");
			});
		}
	}

	public override void End()
	{
		UI.Instance.ready.gameObject.SetActive(false);
		
		nextState = GameController.Instance.gamestateInGame;

		VoodooSauce.OnGameStarted();

		// The play is counted when Ready ends, so the next Begin sees a count of at least 1.
		GameInfo.PlayCount++;
		GameInfo.Instance.IncreaseGameStat("PLAYGAMES", 1);
		GameLogic.Instance.SetOnEndReached();

		GameController.Instance.StopShowBannerTimer();

		base.End();
	}
}
