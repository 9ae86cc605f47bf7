/*
 * Dash pad trigger that boosts a live player whose sphere collider enters and shows the boost
 * effect. The local player also gets a camera zoom and a vibration.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Dash : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		var player = GameController.Instance.FindPlayer(other.gameObject);
		if (player == null)
		{
			return;
		}
		
		if (player.IsLive == false)
		{
			return;
		}
		
		if (other.name.CompareTo("PlayerSphere") != 0)
		{
			return;
		}

		// Touches are ignored while DashCoolTime is below 0.1; the reset to 0 below starts that
		// window.
		if (player.DashCoolTime < 0.1f)
		{
			return;
		}

		player.SpeedUp();
		player.DashCoolTime = 0;
		player.ShowSpeedUpFx();

		if (player == Player.Instance)
		{
			player.FxZoomOutIn();
            dcUtil.Vibrate(VibrateLevel.Medium);
		}
	}
}
