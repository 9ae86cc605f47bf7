/*
 * The run: the first Begin shows the tutorial, whose OK begins again; then the score is cleared,
 * the in-game screen shown and the balls set rolling. End stops them and hands over to the end
 * state.
 */
using UnityEngine;

public class GameStateInGame : GameState
{
	public override void Begin()
	{
		if (PlayerPrefs.GetInt("TUTORIAL", 0) == 0)
		{
			PlayerPrefs.SetInt("TUTORIAL", 1);
			UI.Instance.ingame.tutorial.Show();
			return;
		}

		GameInfo.Instance.Score = 0;
		UI.Instance.ingame.Show();

		Player.Instance.IsLive = true;
		foreach (var rival in GameController.Instance.rivals)
		{
			rival.IsLive = rival.gameObject.activeInHierarchy;
		}
	}

	public override void End()
	{
		Player.Instance.IsLive = false;
		foreach (var rival in GameController.Instance.rivals)
		{
			rival.IsLive = false;
		}

		base.End();
	}
}
