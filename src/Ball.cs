/*
 * A coloured ball on the road. A player that meets it on the ground takes it when the colours
 * match: the player scores BallScore and its combo grows. A ball of another colour ends the run,
 * unless the player is invincible.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	private bool IsLive = true;

	public void Start()
	{
		IsLive = true;
	}

	void OnTriggerEnter(Collider other)
	{
		if (!IsLive || GameController.Instance.IsPlaying() == false)
			return;

		var player = GameController.Instance.FindPlayer(other.gameObject);
		if (player == null || !player.IsLive || player.IsJumping)
			return;

		bool playerCheck = (player == Player.Instance);

		if (CompareTag(player.color))
		{
			if (playerCheck)
			{
				int ballscore = player.BallScore;
				GameInfo.Instance.IncreaseScore(ballscore);
				player.ShowGainPoint(ballscore, gameObject);
				UI.Instance.ingame.ShowPointAnimation();
				dcUtil.Vibrate(VibrateLevel.Light);
			}
			player.combo++;
			player.ShowGainBallFx();
			IsLive = false;
			gameObject.SetActive(false);
		}
		else if (!player.IsInvincible)
		{
			player.IsLive = false;
			if (playerCheck)
			{
				dcUtil.Vibrate(VibrateLevel.Heavy);
				GameController.Instance.gamestateInGame.End();
			}
		}
	}
}
