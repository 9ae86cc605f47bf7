/*
 * While a game is playing, any trigger entry swaps this object for its broken version and vibrates
 * the device.
 */
using UnityEngine;
using DG.Tweening;

public class LevelShatter : MonoBehaviour
{
	public GameObject brokenObj;
	
	void OnTriggerEnter(Collider other)
	{
		dcUtil.Log("OnTriggerEnter");
		
		if (GameController.Instance.IsPlaying() == false)
		{
			return;
		}
		
		dcUtil.Vibrate(VibrateLevel.Medium);

		brokenObj.SetActive(true);
		gameObject.SetActive(false);
	}
}
