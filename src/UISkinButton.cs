/*
 * Ball-skin entry matching UIRoadButton but reading SkinManager and UISkin.skinId: Init picks
 * locked, unlocked or selected, with locked winning over selected, and OnSelect opens the unlock
 * popup for a locked skin or makes an unlocked one the pending choice.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UISkinButton : MonoBehaviour 
{
	public Image skin;
	public Image selected;
	public Image unlocked;
	public Image gaugeBg;
	public Image gauge;
	
	public int skinId;
	SkinInfo info;
	
	bool isUnlocked;
	bool isSelected;
	
	public void Init()
	{
		// Skin ids of 0 or less skip the lookup and keep the previous flags, which start false and
		// so show as locked.
		if(skinId > 0)
		{
            dcUtil.Log("SkinButton::Init" + skinId);
			info = SkinManager.Instance.GetSkinInfo(skinId);
			skin.sprite = info.icon;
			
			SkinTable table = SkinManager.Instance.GetTable(skinId);
			if(table != null)
			{
				gauge.fillAmount = table.GetAchieveRate();
				isUnlocked = table.IsUnlocked();
			}
			
			if(UI.Instance.skin.skinId == skinId)
			{
				isSelected = true;
			}
			else 
			{
				isSelected = false;
			}
		}

		if(!isUnlocked)
		{
			AsLocked();
		}
		else if(!isSelected)
		{
			AsUnlocked();
		}
		else
		{
			AsSelected();
		}                
	}
	
	public void OnSelect()
	{
		if(!isUnlocked)
		{
			SkinTable table = SkinManager.Instance.GetTable(skinId);
			if(table != null)
			{
				UI.Instance.skinPopup.Show(info.icon, table);
			}
		}
		else if(!isSelected)
		{
			// UpdateList re-runs Init on every entry, so the old selection switches back to
			// unlocked and this one becomes selected, setting curBtn.
			UI.Instance.skin.skinId = skinId;
			UI.Instance.skin.UpdateList();
		}
		else
		{
			
		}
	}
	
	void AsSelected()
	{
		selected.gameObject.SetActive(true);
		unlocked.gameObject.SetActive(false);
		gaugeBg.gameObject.SetActive(false);
		
		UI.Instance.skin.curBtn = gameObject;
	}
	
	void AsLocked()
	{
		selected.gameObject.SetActive(false);
		unlocked.gameObject.SetActive(false);
		gaugeBg.gameObject.SetActive(true);
	}
	
	void AsUnlocked()
	{
		selected.gameObject.SetActive(false);
		unlocked.gameObject.SetActive(true);
		gaugeBg.gameObject.SetActive(false);
	}
}
