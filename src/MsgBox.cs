/*
 * Base popup with optional yes and no callbacks. Show registers it in GameInfo's popup list and
 * plays a scale pulse on box; OnClose removes it from that list and plays the closing pulse. The
 * Show overloads differ only in which texts they fill before calling the parameterless Show.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MsgBox : MonoBehaviour
{
    /// <summary>
    /// Each callback is cleared after it runs, so a repeated tap cannot fire it twice.
    /// </summary>
    protected System.Action onYes = null;
    protected System.Action onNo = null;

    public Text text;
    public Text textTitle;

    public Image box;

    public Text textYes;
    public Text textNo;

    public void Show()
    {
        gameObject.SetActive(true);
        GameInfo.Instance.AddPopup(this);

        ShowAnimation();
    }

    public virtual void ShowAnimation()
    {
        if (box)
        {
            Sequence mySequence = DOTween.Sequence();

            // Grows to 1.1 and back to 1, taking 0.1 s for each step.
            mySequence.Append(box.rectTransform.DOScale(1.1f, 0.1f));
            mySequence.Append(box.rectTransform.DOScale(1f, 0.1f));
        }
    }

    public virtual void CloseAnimation(System.Action callback)
    {
        if (box)
        {
            Sequence mySequence = DOTween.Sequence();

            mySequence.Append(box.rectTransform.DOScale(1.1f, 0.1f));
            mySequence.Append(box.rectTransform.DOScale(1f, 0.1f));

            // Hides the popup only after the pulse ends, then runs the close callback.
            mySequence.AppendCallback(() =>
            {
                gameObject.SetActive(false);
                if (callback != null)
                {
                    callback();
                }
            });
        }
        else
        {
            gameObject.SetActive(false);
        }

    }

    public void Show(string msg, System.Action yes = null, System.Action no = null)
    {
        if (text)
        {
            text.text = msg;
        }
        onYes = yes;
        onNo = no;

        Show();
    }

    public void Show(string title, string msg, System.Action yes, System.Action no)
    {
        if (textTitle)
        {
            textTitle.text = title;
        }
        if (text)
        {
            text.text = msg;
        }
        onYes = yes;
        onNo = no;

        Show();
    }

    public void Show(string msg, int fSize, string tYes, string tNo, System.Action yes, System.Action no = null)
    {

        if (text)
        {
            text.text = msg;

            // A size of 0 or less keeps the current font size; empty button labels likewise keep
            // their current text.
            if (fSize > 0)
            {
                text.fontSize = fSize;
            }
        }

        if (textYes != null && tYes.Length > 0)
        {
            textYes.text = tYes;
        }

        if (textNo != null && tNo.Length > 0)
        {
            textNo.text = tNo;
        }

        onYes = yes;
        onNo = no;

        Show();
    }

    public void SetCallback(System.Action callback)
    {
        // Replaces only the yes action and leaves the no action as it is.
        onYes = callback;
    }

    public void OnYes()
    {
        // Yes waits for the closing animation and runs its action afterwards.
        OnClose(() =>
            {
                if (onYes != null)
                {
                    onYes();
                    onYes = null;
                }
            });
    }

    public void OnNo()
    {
        // No runs its action first, then closes with no completion action.
        if (onNo != null)
        {
            onNo();
            onNo = null;
        }

        OnClose(null);
    }

    public void OnClose(System.Action callback)
    {
        GameInfo.Instance.popupList.Remove(this);

        CloseAnimation(callback);

    }
}
