/*
 * Fades a UI element's CanvasRenderer alpha from its start value toward 0 across duration seconds,
 * forcing 0 at the end of each cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour {
	public float alpha = 1f;
	public int count = 0;
    float time = 0f;
	public bool repeat = true;
	public float duration = 1f;

	// Use this for initialization
	void Start () {
		SetAlpha (alpha);
	}
	
	// Update is called once per frame
	void Update () {
		if (repeat == false && time >= duration)
		{
			return;
		}

		time += Time.deltaTime;
		if (time < duration) 
		{
			// Drops by 1 per duration seconds, so from 1 it reaches 0 just as the cycle ends; with
			// duration 0.5, alpha is 0.5 at 0.25 s.
			alpha -= Time.deltaTime / duration;
		} 
		else 
		{
			if (repeat == true) {
				time = 0f;
			} 
			alpha = 0f;
		}
	
		SetAlpha(alpha);
	}
	
	void SetAlpha(float rate)
	{
		var obj = GetComponent<CanvasRenderer>();

		obj.SetAlpha(rate);

	}
}
