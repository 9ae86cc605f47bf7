/*
 * Shows the number and goal of the challenge or race track about to start; the next tap starts it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChallengeReady : MonoBehaviour
{
	public Text textTitle;
	public Text textDesc;

	public void ShowRaceInfo(int id, string desc)
	{
		gameObject.SetActive(true);
		textTitle.text = string.Format("{0}", id);
		textDesc.text = desc;
	}
}
