/*
 * Represents one trail in the list and switches among three looks: locked with a price, unlocked,
 * or selected. A click on a locked entry opens the buy popup with OnBuy as its callback. A click
 * on an unlocked entry writes its id to the tail panel's curId and asks the panel to refresh every
 * button, which re-runs Init here. Buying spends stars from GameInfo and then selects the trail.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITailButton : MonoBehaviour
{
    public Image skin;
    public Image selected;
    public Image unlocked;
    public Image gaugeBg;
    public Image gauge;
    public Text price;

    /// <summary>
    /// An id of 0 skips every lookup in Init, so the entry keeps its previous flags and, with the
    /// defaults, shows as locked.
    /// </summary>
    public int tailId = 0;
    TailInfo info;

    bool isUnlocked = false;
    bool isSelected = false;

    public void Init()
    {
        if (tailId > 0)
        {
            info = TailManager.Instance.GetInfo(tailId);
            skin.sprite = info.icon;

            SkinTable tailTbl = TailManager.Instance.GetTable(tailId);
            if(tailTbl != null)
            {
                isUnlocked = tailTbl.IsUnlocked();
                price.text = string.Format("{0}", tailTbl.value);
            }
            if (UI.Instance.tail.curId == tailId)
            {
                isSelected = true;
            }
            else
            {
                isSelected = false;
            }
        }

        // Lock state wins over selection: a locked entry is never shown as selected, even if curId
        // matches.
        if (!isUnlocked)
        {
            AsLocked();
        }
        else if (!isSelected)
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
        // A selected entry falls through both branches, so clicking it does nothing.
        if (!isUnlocked)
        {
            SkinTable tailTbl = TailManager.Instance.GetTable(tailId);
            if (tailTbl != null)
            {
                UI.Instance.buySkinPopup.ShowBuyPopup(info.icon, tailTbl, OnBuy);
            }
        }
        else if (!isSelected)
        {
            UI.Instance.tail.curId = tailId;
            UI.Instance.tail.UpdateList();
        }
    }

    void OnBuy()
    {
        SkinTable tailTbl = TailManager.Instance.GetTable(tailId);
        if (tailTbl != null)
        {
            // An equal balance is enough: with 100 stars and a price of 100, the purchase goes
            // through and leaves 0.
            if (tailTbl.value <= GameInfo.Instance.Star)
            {
                GameInfo.Instance.Star -= tailTbl.value;
                tailTbl.ConfirmUnlock();
                isUnlocked = true;
                // Show rebuilds the counts and every button so the newly unlocked entry appears;
                // OnSelect then takes the unlocked branch and makes it the current pick.
                UI.Instance.tail.Show();
                OnSelect();
            }
            else
            {
                UI.Instance.noticePopup.Show("Not enough star.", null, null);
            }
        }
        else
        {
            UI.Instance.noticePopup.Show("Wrong product", null, null);
        }
      
    }

    void AsSelected()
    {
        selected.gameObject.SetActive(true);
        unlocked.gameObject.SetActive(false);
        price.gameObject.SetActive(false);

        // Registers this row as the scroll target used by UITail.Show.
        UI.Instance.tail.curBtn = gameObject;
    }

    void AsLocked()
    {
        selected.gameObject.SetActive(false);
        unlocked.gameObject.SetActive(false);
        price.gameObject.SetActive(true);
    }

    void AsUnlocked()
    {
        selected.gameObject.SetActive(false);
        unlocked.gameObject.SetActive(true);
        price.gameObject.SetActive(false);
    }
}
