/*
 * Holds the Main scene's screens and popups, set in the inspector, for the scripts that show them.
 */
using UnityEngine;

public class UI : MonoSingleton<UI>
{
	public UIInGame ingame;
	public UIFade fade;
	public UIReady ready;
	public UISkin skin;
	public UIRoad road;
	public UITail tail;
	public UIChallenge challenge;
	public UIChallengeReady challengeReady;

	public UIBuyHeartPopup buyHeartPopup;
	public MsgBox ratePopup;
	public UISkinConditionPopup skinAlarmPopup;
	public MsgBox noticePopup;
	public UISkinConditionPopup buySkinPopup;
	public UISkinConditionPopup skinPopup;
}
