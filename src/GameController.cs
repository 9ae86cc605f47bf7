/*
 * The Main scene's start: Start creates the ready, in-game and end states, links them and begins
 * the ready state. A tap on the tap-to-start panel, or on the challenge info, ends the ready
 * state while no popup or list screen is open; a tap on the result ends the run's end state.
 * FindPlayer tells which Player, the player's or a rival's, owns a sphere.
 */
using System.Collections;
using UnityEngine;

public class GameController : MonoSingleton<GameController>
{
	public static bool bShowChallenge = false;

	public Player[] rivals;

	public GameStateReady gamestateReady;
	public GameStateInGame gamestateInGame;
	public GameStateEnd gamestateEnd;
	public GameState curState;

	public float bannerDelay = 30.0f;
	Coroutine bannerTimer;

	void Start()
	{
		gamestateReady = new GameStateReady();
		gamestateInGame = new GameStateInGame();
		gamestateEnd = new GameStateEnd();
		gamestateInGame.nextState = gamestateEnd;
		gamestateEnd.nextState = gamestateReady;

		curState = gamestateReady;
		gamestateReady.Begin();
		StartShowBannerTimer();
	}

	void Update()
	{
		if (!Input.GetMouseButtonDown(0))
			return;

		UI ui = UI.Instance;
		if (curState == gamestateReady && (ui.ready.panel.activeInHierarchy || ui.challengeReady.gameObject.activeSelf)
			&& GameInfo.Instance.popupList.Count == 0 && !ui.skin.gameObject.activeSelf
			&& !ui.road.gameObject.activeSelf && !ui.tail.gameObject.activeSelf && !ui.challenge.gameObject.activeSelf)
		{
			ui.challengeReady.gameObject.SetActive(false);
			curState.End();
		}
		else if (curState == gamestateEnd && ui.ingame.result.activeSelf && GameInfo.Instance.popupList.Count == 0)
		{
			gamestateEnd.OnGoMain();
		}
	}

	public bool IsPlaying()
	{
		return curState == gamestateInGame;
	}

	public Player FindPlayer(GameObject sphere)
	{
		if (Player.Instance != null && Player.Instance.sphere == sphere)
			return Player.Instance;

		foreach (var rival in rivals)
		{
			if (rival.gameObject.activeInHierarchy && rival.sphere == sphere)
				return rival;
		}
		return null;
	}

	public void StartShowBannerTimer()
	{
		StopShowBannerTimer();
		bannerTimer = StartCoroutine(RoutineShowBanner());
	}

	IEnumerator RoutineShowBanner()
	{
		yield return new WaitForSeconds(bannerDelay);
		bannerTimer = null;
		VoodooSauce.ShowBanner();
	}

	public void StopShowBannerTimer()
	{
		if (bannerTimer != null)
		{
			StopCoroutine(bannerTimer);
			bannerTimer = null;
		}
	}
}
