/*
 * Drives the trail selection panel: Show reads the equipped trail id and the counts from
 * TailManager and GameInfo, refreshes every child button, then scrolls to the selected one after a
 * short delay. Buttons change curId and call UpdateList back. The chosen trail is not applied to
 * TailManager until ApplyChanged runs from OnExit, OnSkin or OnRoad, and then only when curId
 * differs from the id captured at Show.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UITail : MonoBehaviour
{
    public Text curCount;
    public Text maxCount;
    public Text starCount;

    public ScrollRect scrollRect;

    public GameObject content;

    public bool hasChanged;

    /// <summary>
    /// Id equipped when Show ran; ApplyChanged compares curId against it, so an unchanged pick
    /// makes no SetSkin call.
    /// </summary>
    int prevId;
    public int curId;

    /// <summary>
    /// Set by the selected UITailButton during its Init, so it points at the highlighted row once
    /// UpdateList has run.
    /// </summary>
    public GameObject curBtn;

    public void Show()
    {
        gameObject.SetActive(true);

        // Scrolling stays off until the delayed callback below, so the list cannot be dragged
        // before it is positioned.
        scrollRect.enabled = false;

        prevId = curId = TailManager.Instance.tailId;
        curCount.text = string.Format("{0}", TailManager.Instance.GetUnlockedCount());
        maxCount.text = string.Format("{0}", TailManager.Instance.GetMaxCount());
        starCount.text = string.Format("{0}", GameInfo.Instance.Star);

        TailManager.Instance.ConfirmNewUnlockSkin();

        UI.Instance.ready.Show();  

        UpdateList();

        RectTransform rect = GetComponent<RectTransform>();
        if (rect)
        {
            // The first child is the sliding panel; OnExit moves it off to the side, so it is put
            // back at the origin here.
            Transform panel = rect.GetChild(0);
            panel.localPosition = new Vector3(0f, 0f, 0f);
        }

        for (int i = 0; i < content.transform.childCount; i++)
        {
            Transform trans = content.transform.GetChild(i);
            UIRoadButton btn = trans.GetComponent<UIRoadButton>();
            if (btn != null)
            {
                btn.Init();
            }
        }

        Sequence myTween = DOTween.Sequence();

        myTween.AppendInterval(0.2f).AppendCallback(() =>
        {
            scrollRect.enabled = true;
            if (curBtn != null)
            {
                // Maps the button's content-local y to a normalized position, where 1 is the top.
                // With content 2000 tall and viewport 800, maxY is 1200; a button at y = -600
                // gives posY = -200 and toVal = 1000 / 1200 ≈ 0.83. A button near the top goes
                // past 1 and is clamped.
                float posY = curBtn.transform.localPosition.y + scrollRect.viewport.rect.height * 0.5f;
                float maxY = scrollRect.content.rect.height - scrollRect.viewport.rect.height;
                float toVal = (maxY + posY) / maxY;
                if (toVal < 0f)
                {
                    toVal = 0f;
                }
                else if (toVal > 1f)
                {
                    toVal = 1f;
                }

                scrollRect.DOVerticalNormalizedPos(toVal, 0.2f);
            }
        });
    }

    public void OnExit()
    {
        ApplyChanged();

        // When the skin panel's own ApplyChanged returns true, this panel returns without its
        // slide-out animation.
        if (UI.Instance.skin.ApplyChanged())
        {
            return;
        }

        RectTransform rect = GetComponent<RectTransform>();

        if (rect)
        {
            Transform panel = rect.GetChild(0);

            Sequence myTween = DOTween.Sequence();
            // Slides left 640 units in 0.2 s, then resets its position and hides, so the next Show
            // opens centred.
            myTween.Append(panel.DOLocalMoveX(-640f, 0.2f, true));
            myTween.AppendCallback(() =>
            {
                panel.localPosition = new Vector3(0f, 0f, 0f);
                gameObject.SetActive(false);
            });
        }
    }

    public void OnSkin()
    {
        ApplyChanged();
        UI.Instance.skin.gameObject.SetActive(true);
        UI.Instance.tail.gameObject.SetActive(false);
    }

    public void OnRoad()
    {
        ApplyChanged();
        UI.Instance.road.Show();
        UI.Instance.tail.gameObject.SetActive(false);

    }

    public void ApplyChanged()
    {
        if (prevId != curId)
        {
            TailManager.Instance.SetSkin(curId);
        }
    }

    public void UpdateList()
    {
        for (int i = 0; i < content.transform.childCount; i++)
        {
            Transform child = content.transform.GetChild(i);
            if(child == null)
            {
                continue;
            }

            UITailButton btn = child.GetComponent<UITailButton>();
            // Each child is expected to carry a UITailButton; re-running Init recomputes its
            // locked, unlocked or selected look against the current curId.
            btn.Init();
        }
    }
}
