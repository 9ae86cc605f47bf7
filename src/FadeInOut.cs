/*
 * Cycles alpha on a UI element or sprite: it rises over the first 40% of duration, holds from 40%
 * to 60%, falls over the last 40%, then snaps to 0 and restarts if repeat is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeInOut : MonoBehaviour {
	public float alpha;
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
		// With duration 2, alpha goes up for 0.8 s, holds for 0.4 s, and goes down for 0.8 s.
		if (time < duration * 0.4f) 
		{
			alpha += Time.deltaTime / (duration * 0.4f);
		} 
		else if(time >= duration * 0.6f)
		{
			if(time < duration)
			{
				alpha -= Time.deltaTime / (duration * 0.4f);
			}
			else
			{
				if (repeat == true) {
					time = 0f;
				} 
				alpha = 0f;
			}
		}
	
		SetAlpha(alpha);
	}
	
	void SetAlpha(float rate)
	{
		var CanvasRender = GetComponent<CanvasRenderer>();
		// A CanvasRenderer takes priority; otherwise the sprite colour keeps its RGB and takes the
		// new alpha.
		if(CanvasRender)
		{
			CanvasRender.SetAlpha(rate);
		}
		else
		{
			var SpriteRender = GetComponent<SpriteRenderer>();
			if(SpriteRender)
			{
				var color = SpriteRender.color;
				SpriteRender.color = new Color(color.r, color.g, color.b, rate);
			}
		}
	}
}
