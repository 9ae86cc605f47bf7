/*
 * When the local player's sphere leaves this trigger while alive and not invincible, cancels the
 * combo and shows Miss only when CancelCombo reports it cancelled one.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class MissChecker : MonoBehaviour
{
	void OnTriggerExit(Collider other)
	{
		if(!Player.Instance.IsLive){
			return;
		}
		if(Player.Instance.IsInvincible)
		{
			return;
		}
		
		if (other.name.CompareTo("PlayerSphere") != 0)
		{
			return;
		}

		if (Player.Instance.CancelCombo())
		{
			UI.Instance.ingame.ShowMiss();
		}
		
	}
}
