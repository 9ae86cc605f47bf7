/*
 * Road-style picker screen: Show snapshots the equipped road id into prevId and roadId, refreshes
 * the counts and every UIRoadButton, then scrolls the selected entry into view. Buttons change
 * only roadId, and the choice reaches RoadManager through ApplyChanged, which OnExit, OnSkin and
 * OnTail each call before leaving.
 */
using UnityEngine;
using System.Security.Cryptography;
using DG.Tweening;
using UnityEngine.UI;

public class UIRoad : MonoBehaviour 
{
	public Text curCount;
	public Text maxCount;
	public Text starCount;
	public ScrollRect scrollRect;
	
	public GameObject content;
	
	public bool hasChanged = false;
	
	/// <summary>
	/// Road equipped when Show ran; ApplyChanged calls SetSkin only when roadId differs from it.
	/// </summary>
	int prevId;
	public int roadId = 0;

	public GameObject curBtn;
	
	public void Show()
	{
		gameObject.SetActive(true);
		scrollRect.enabled = false;
		prevId = roadId = RoadManager.Instance.roadId;
		curCount.text = string.Format("{0}", RoadManager.Instance.GetUnlockedCount());
		maxCount.text = string.Format("{0}", RoadManager.Instance.GetMaxCount());
		starCount.text = string.Format("{0}", GameInfo.Instance.Star);

		RoadManager.Instance.ConfirmNewUnlockSkin();

		UpdateList();
		
		RectTransform rect = GetComponent<RectTransform>();
		if(rect)
		{
			Transform panel = rect.GetChild(0);
			panel.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		}

		for(int i=0; i<content.transform.childCount; i++)
		{
			Transform child = content.transform.GetChild(i);
			UIRoadButton roadButton = child.GetComponent<UIRoadButton>();
			if (roadButton != null)
			{
				roadButton.Init();
				
			}
		}

		// Scrolling stays off for 0.2 s, then turns on and tweens toward curBtn, which the
		// selected entry's AsSelected set during the Init calls above.
		DOTween.Sequence()
			.AppendInterval(0.20f)
			.AppendCallback( delegate() 
			{ 
				scrollRect.enabled = true;
				if(curBtn != null)
				{
					// With content 2000 and viewport 1000 tall, max is 1000; a button at y -700
					// gives y -200 and value (1000 - 200) / 1000 = 0.8, near the top, since 1 is
					// the top; results outside 0..1 are clamped.
					float y = curBtn.transform.localPosition.y + scrollRect.viewport.rect.height * 0.5f;
					float max =  scrollRect.content.rect.height - scrollRect.viewport.rect.height;
					float value = (max + y) / max;
					if(value < 0.0f) value = 0.0f;
					else if(value > 1.0f) value = 1.0f;
					scrollRect.DOVerticalNormalizedPos(value, 0.20f);
				}
			} );
	}
	
	public void OnExit()
	{	
		ApplyChanged();
		
		// from sub page
		if(UI.Instance.skin.ApplyChanged())
		{
			return;
		}
		
		RectTransform rect = GetComponent<RectTransform>();
		if(rect)
		{
			Transform panel = rect.GetChild(0);

			// Slides the panel 640 units left in 0.2 s, then resets it and hides the screen so the
			// next Show starts at the origin.
			Sequence seq = DOTween.Sequence();
			seq.Append(panel.DOLocalMoveX(-640.0f, 0.2f, true));
			seq.AppendCallback( () => 
				{
					panel.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
					gameObject.SetActive(false);
				}
			);
		}
	}
	
	public void OnSkin()
	{
		ApplyChanged();
		UI.Instance.skin.gameObject.SetActive(true);
		UI.Instance.road.gameObject.SetActive(false);
	}
	
	public void OnTail()
	{
		ApplyChanged();
		UI.Instance.road.gameObject.SetActive(false);
		UI.Instance.tail.Show();
	}
	
	public void ApplyChanged()
	{
		if(prevId != roadId)
		{
			RoadManager.Instance.SetSkin(roadId);
		}
	}

	public void UpdateList()
	{
		for(int i=0; i<content.transform.childCount; i++)
		{
			Transform child = content.transform.GetChild(i);
			if(child == null) continue;

			UIRoadButton button = child.GetComponent<UIRoadButton>();
			button.Init();
		}
	}
}
