/*
 * Message box showing a skin's icon and unlock progress from a SkinTable, or just a new-skin icon;
 * ShowBuyPopup and ShowNewSkin set onYes as the confirm action.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UISkinConditionPopup : MsgBox 
{
	public Image icon;	
	public Image gauge;
	public Text count;
	public Text max;
	public Text desc;
	public Text price;
	
	public void Show(Sprite spr, SkinTable table)
	{
		if(spr != null)
		{
			icon.sprite = spr;
		}
		
		if(table != null)
		{
			// Each field is filled only if assigned, so a layout can leave any of them out; the
			// description also needs table.type above 0.
			if(table.type > 0 && desc != null)
			{
				desc.text = table.GetDesc();
			}

			if(max != null)
				max.text = string.Format("{0}", table.value);
			
			if(count != null)
				count.text = string.Format("{0}", table.GetAchieveCount());
			
			if(gauge != null)
				gauge.fillAmount = table.GetAchieveRate();
		}
		
		Show();        
	}
	
	public void ShowBuyPopup(Sprite spr, SkinTable table, System.Action callback)
	{
		Show(spr, table);
		onYes = callback;                
	}
	
	public void ShowNewSkin(Sprite spr, System.Action callback)
	{
		if(spr != null)
		{
			icon.sprite = spr;
		}
		
		onYes = callback;
		Show();
	}
}
