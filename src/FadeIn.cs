/*
 * Pulses a UI element in: alpha climbs each frame and snaps back to 0 when a cycle of duration
 * seconds ends, and the cycle restarts when repeat is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour {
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
		if (time < duration) 
		{
			// Rises by 1 per 0.4 × duration seconds; with duration 1, a start at 0 reaches 1 after
			// 0.4 s.
			alpha += Time.deltaTime / (duration * 0.4f);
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
