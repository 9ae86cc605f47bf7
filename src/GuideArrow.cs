/*
 * Bobs the object up one unit and back, 0.5 s each way; SetLoops(-1) repeats this forever.
 */
using UnityEngine;
using DG.Tweening;

public class GuideArrow : MonoBehaviour
{
	public void Start()
	{
		var sq  = DOTween.Sequence();

		sq
			.Append(transform.DOBlendableLocalMoveBy(new Vector3(0,1,0), 0.5f))
			.Append(transform.DOBlendableLocalMoveBy(new Vector3(0,-1,0), 0.5f))
			.SetLoops(-1);
	}
}
