/*
 * A screen cover: In shows it and takes it away after the given time; OutIn covers the screen,
 * runs the action once covered and uncovers it.
 */
using UnityEngine;
using DG.Tweening;

public class UIFade : MonoBehaviour
{
	public void In(float time)
	{
		gameObject.SetActive(true);
		DOTween.Sequence()
			.AppendInterval(time)
			.AppendCallback(() => gameObject.SetActive(false));
	}

	public void OutIn(float outTime, float inTime, System.Action action)
	{
		gameObject.SetActive(true);
		DOTween.Sequence()
			.AppendInterval(outTime)
			.AppendCallback(() => action())
			.AppendInterval(inTime)
			.AppendCallback(() => gameObject.SetActive(false));
	}
}
