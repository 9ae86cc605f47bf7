/*
 * The screen of a run: the score, which pulses when points are gained, the miss notice shown for
 * 0.5 s, the first run's tutorial and the result shown when the run ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIInGame : MonoBehaviour
{
	public Text textScore;
	public GameObject miss;
	public GameObject result;
	public Text textResultScore;
	public UITutorial tutorial;

	public void Show()
	{
		gameObject.SetActive(true);
		miss.SetActive(false);
		result.SetActive(false);
		textScore.text = string.Format("{0}", GameInfo.Instance.Score);
	}

	public void ShowPointAnimation()
	{
		textScore.text = string.Format("{0}", GameInfo.Instance.Score);

		DOTween.Sequence()
			.Append(textScore.transform.DOScale(1.2f, 0.1f))
			.Append(textScore.transform.DOScale(1f, 0.1f));
	}

	public void ShowMiss()
	{
		miss.SetActive(true);
		DOTween.Sequence()
			.AppendInterval(0.5f)
			.AppendCallback(() => miss.SetActive(false));
	}

	public void ShowResult()
	{
		result.SetActive(true);
		textResultScore.text = string.Format("{0}", GameInfo.Instance.Score);
	}
}
