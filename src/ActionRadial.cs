/*
 * Counts a radial Image fill down from full to empty over duration seconds after Begin, then hides
 * its object and runs the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionRadial : MonoBehaviour {
    float time = 0f;
    float rate = 1f;
    public float duration = 1f;
    public Image image;
    System.Action callback;
    bool fire = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (fire)
        {
            time += Time.deltaTime;

            // With duration 2, rate is 0.75 after 0.5 s.
            rate = 1f - time / duration;

            image.fillAmount = rate;

            if (rate <= 0)
            {
                fire = false;

                // The object is hidden before the callback runs.
                gameObject.SetActive(false);

                if (callback != null)
                {
                    callback();
                }
            }
        }
	}

    public void Begin(System.Action cb = null)
    {
        fire = true;

        time = 0f;

        rate = 1f;

        image.fillAmount = rate;

        callback = cb;
    }
}
