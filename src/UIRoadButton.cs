/*
 * One road entry: Init reads its icon, its unlock progress and whether UIRoad.roadId names it,
 * then shows one of three states. OnSelect either opens the unlock popup or makes this the pending
 * road and refreshes the whole list.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIRoadButton : MonoBehaviour 
{
	public Image skin;
	public Image selected;
	public Image unlocked;
	public Image gaugeBg;
	public Image gauge;
	
	public int roadId;
	RoadInfo info;
	
	bool isUnlocked;
	bool isSelected;
	
	public void Init()
	{
		// For roadId 0 or less nothing is read, so isUnlocked and isSelected keep earlier values,
		// false at first, which shows the entry as locked.
		if(roadId > 0)
		{
			info = RoadManager.Instance.GetInfo(roadId);
			skin.sprite = info.icon;
			
			SkinTable table = RoadManager.Instance.GetTable(roadId);
			if(table != null)
			{
				gauge.fillAmount = table.GetAchieveRate();
				isUnlocked = table.IsUnlocked();
			}
			
			if(UI.Instance.road.roadId == roadId)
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
			SkinTable table = RoadManager.Instance.GetTable(roadId);
			if(table != null)
			{
				UI.Instance.skinPopup.Show(info.icon, table);
			}
		}
		else if(!isSelected)
		{
			// Only the pending choice changes here; RoadManager gets it when UIRoad.ApplyChanged
			// runs.
			UI.Instance.road.roadId = roadId;
			UI.Instance.road.UpdateList();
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
		
		// Lets UIRoad scroll this entry into view after Show.
		UI.Instance.road.curBtn = gameObject;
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
