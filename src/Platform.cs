/*
 * Jump pad. While a game is playing, a player entering who is not already jumping bounces, takes
 * this object's tag as its color and shows an effect. The local player also scores its ball score
 * in jump scoring mode and vibrates.
 */
using UnityEngine;

public class Platform : MonoBehaviour 
{
	private bool IsLive = true;

	public void Start() {
		IsLive = true;
	}

	void OnTriggerEnter(Collider other)
	{
		dcUtil.Log("JumpBox.OnTriggerEnter");

		if (GameController.Instance.IsPlaying() == false)
			return;

		var player = GameController.Instance.FindPlayer(other.gameObject);
		if (player == null)
			return;

		// A player already mid-jump is ignored, so one jump does not trigger further pads.
		if (player.IsJumping)
			return;

		bool playerCheck = (player == Player.Instance);

		// The score type is read from the local player, and playerCheck limits scoring to that
		// player.
		if (Player.Instance.scoreType == Player.ScoreType.JUMP && playerCheck)
		{
			int ballscore = Player.Instance.BallScore;
			GameInfo.Instance.IncreaseScore(ballscore);
			Player.Instance.ShowGainPoint(ballscore, gameObject);
			UI.Instance.ingame.ShowPointAnimation();
		}
		
		player.Jump();
		player.ChangeColor(tag);
		player.ShowGainBallFx();

		if (playerCheck)
		{
			dcUtil.Vibrate(VibrateLevel.Medium);
		}
	}
}
