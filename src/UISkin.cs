/*
 * Ball-skin picker screen, built like the road screen: Show snapshots the equipped skin, refreshes
 * the counts and buttons, clears the SKIN_NOTICE flag, slides the panel in and then scrolls the
 * selected entry into view. Buttons change only skinId; ApplyChanged commits it, and when it does,
 * OnExit leaves through the game-end state's OnGoMain instead of the slide-out.
 */
using UnityEngine;
using System.Security.Cryptography;
using DG.Tweening;
using UnityEngine.UI;

public class UISkin : MonoBehaviour 
{
	public Text curCount;
	public Text maxCount;
	public Text starCount;
	public ScrollRect scrollRect;
	
	public GameObject content;
	
	public bool hasChanged = false;
	
	int prevSkinId;
	public int skinId = 0;

	public GameObject curBtn;
	
	public void Show()
	{
		gameObject.SetActive(true);
		scrollRect.enabled = false;
		prevSkinId = skinId = SkinManager.Instance.skinId;
		curCount.text = string.Format("{0}", SkinManager.Instance.GetUnlockedCount());
		maxCount.text = string.Format("{0}", SkinManager.Instance.GetMaxCount());
		starCount.text = string.Format("{0}", GameInfo.Instance.Star);

		// Clearing the flag before ready.Show lets the main menu hide its skin notice unless a
		// skin, road or tail manager still reports a new unlock.
		PlayerPrefs.SetInt("SKIN_NOTICE", 0);
        SkinManager.Instance.ConfirmNewUnlockSkin();
		UI.Instance.ready.Show();
		for(int i=0; i<content.transform.childCount; i++)
		{
			Transform child = content.transform.GetChild(i);
			UISkinButton skinButton = child.GetComponent<UISkinButton>();
			if (skinButton != null)
			{
				skinButton.Init();
				
			}
		}
		
		RectTransform rect = GetComponent<RectTransform>();
		if(rect)
		{
			Transform panel = rect.GetChild(0);
			
			// Starts 640 units left and slides to 0 in 0.2 s; scrolling is enabled only once the
			// slide ends.
			panel.localPosition = new Vector3(-640.0f, 0.0f, 0.0f);
			
			Sequence seq = DOTween.Sequence();
			seq.Append( panel.DOLocalMoveX(0.0f, 0.2f) );
			seq.AppendCallback( delegate() 
			    { 
					scrollRect.enabled = true;
					if(curBtn != null)
					{
						// Same target as the road screen: content 1500, viewport 1000 and a button
						// at y -1400 give y -900, max 500 and (500 - 900) / 500 = -0.8, clamped to
						// 0, the bottom.
						float y = curBtn.transform.localPosition.y + scrollRect.viewport.rect.height * 0.5f;
						float max =  scrollRect.content.rect.height - scrollRect.viewport.rect.height;
						float value = (max + y) / max;
						if(value < 0.0f) value = 0.0f;
						else if(value > 1.0f) value = 1.0f;
						scrollRect.DOVerticalNormalizedPos(value, 0.20f);
					}
				}
			);
		}
	}
	
	public void OnExit()
	{
		
		if(ApplyChanged())
		{
			return;
		}
		
		RectTransform rect = GetComponent<RectTransform>();
		if(rect)
		{
			Transform panel = rect.GetChild(0);

			Sequence seq = DOTween.Sequence();
			seq.Append( panel.DOLocalMoveX(-640.0f, 0.2f, true) );
			seq.AppendCallback( () => 
			                   {
				panel.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				gameObject.SetActive(false);
			}
			);
		}
	}

	public void OnTail()
	{
		UI.Instance.skin.gameObject.SetActive(false);
		UI.Instance.tail.Show();
	}

	public void OnRoad()
	{
		UI.Instance.skin.gameObject.SetActive(false);
		UI.Instance.road.Show();
	}
	
	public bool ApplyChanged()
	{
		if(prevSkinId != skinId)
		{
            // A changed skin sets ForceNoAds and returns to the main state before SetSkin;
            // returning true tells OnExit and UIRoad.OnExit to skip their own slide-out.
            GameInfo.Instance.ForceNoAds = true;  
            GameController.Instance.gamestateEnd.OnGoMain();
			SkinManager.Instance.SetSkin(skinId);
            return true;
		}

		return false;
	}

	public void UpdateList()
	{
		for(int i=0; i<content.transform.childCount; i++)
		{
			Transform child = content.transform.GetChild(i);
			if(child == null) continue;

			UISkinButton button = child.GetComponent<UISkinButton>();
			button.Init();
		}
	}
}
