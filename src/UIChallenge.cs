/*
 * The challenge list: each entry shows a challenge of GameLogic's table with its kind and goal, and
 * the title shows the clear count; choosing one starts it and shows its info until the tap that
 * starts the run.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChallenge : MonoBehaviour
{
	public Text textClearCount;
	public Text[] entries;

	public void Show()
	{
		gameObject.SetActive(true);

		var logic = GameLogic.Instance;
		textClearCount.text = string.Format("{0}/{1}", logic.GetChallengeClearCount(), logic.GetChallengeTableCount());
		for (int i = 0; i < entries.Length; i++)
		{
			var info = logic.GetInfo(GameMode.NORMAL, i + 1);
			entries[i].gameObject.SetActive(info != null);
			if (info != null)
			{
				entries[i].text = (logic.IsChallengeCleared(i + 1) ? "Clear " : "") + (logic.IsSpeedChallenge(i + 1) ? "Speed: " : "Classic: ") + info.GetDesc();
			}
		}
	}

	public void OnSelect(int id)
	{
		var info = GameLogic.Instance.GetInfo(GameMode.NORMAL, id);
		if (info == null)
		{
			return;
		}

		gameObject.SetActive(false);
		GameLogic.Instance.StartMission(GameMode.NORMAL, id);

		UI.Instance.ready.gameObject.SetActive(false);
		UI.Instance.challengeReady.ShowRaceInfo(id, info.GetDesc());
	}

	public void OnExit()
	{
		gameObject.SetActive(false);
	}
}
