/*
 * Shows a tutorial panel that drops in from above; on confirmation it slides back up, hides, and
 * starts in-game play through gamestateInGame.Begin.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UITutorial : MonoBehaviour
{
    public Image panel;

    private bool bOK = false;

    public void Show()
    {
        gameObject.SetActive(true);

        // Shifts the panel up 1136 units, then it falls to -10 in 0.5 s and settles at 0 in 0.1 s,
        // giving a small bounce.
        panel.transform.Translate(0f, 1136f, 0f, Space.Self);
        Sequence myTween = DOTween.Sequence();
        myTween.Append(panel.transform.DOLocalMoveY(-10f, 0.5f))
               .Append(panel.transform.DOLocalMoveY(0f, 0.1f));
    }

    public void OnOk()
    {
        if (bOK)
        {
            return;
        }
        // Once set, further taps return at once, so Begin runs a single time.
        bOK = true;

        Sequence myTween = DOTween.Sequence();
        myTween.Append(panel.transform.DOLocalMoveY(1136f, 0.5f))
            .AppendCallback(() =>
                {
                    gameObject.SetActive(false);
                    GameController.Instance.gamestateInGame.Begin();
                });
    }
}
