using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class UIReady : MonoBehaviour 
{	
	public GameObject panel;
	public GameObject panelAndroid;
	public GameObject paneliOS;
	public GameObject[] settingAndroid;
	public GameObject[] settingIOS;
	bool isSettingOn;
	Sequence seqHandMove;
	public Image guideHand;
	public Image guideLine;
	
	public GameObject btnRace;
	
	public Text textScore;
	public Text textTrack;
	public Text textStar;
	public Toggle vibrate;
	
	public GameObject fxComingSoon;
	
	public Button btnNoAds;
	public Button btnRestore;
	public Button btnNoAds_Android;
	
	public Text textChallengeClearCount;
	public Text textChallengeMaxCount;
	public Image challengeNotice;

	public Image skinNotice;
	public Text textSkinUnlockCount;
	public Text textSkinMaxCount;

	public Text textRaceLevel;
	
	public GameObject raceNotice;
	
	public void Show() 
	{
		#if UNITY_ANDROID
		paneliOS.SetActive(false);
		#endif
		
		CheckPremium();
		
		InitSetting();
		
		textScore.text = string.Format("{0}", GameInfo.Instance.BestScore);
		textTrack.text = string.Format("{0}", GameInfo.Instance.BestTrack);
		vibrate.isOn = !GameInfo.Instance.UseVibrate;
		textStar.text = string.Format("{0}", GameInfo.Instance.Star);


		
		textChallengeClearCount.text = string.Format("{0}", GameLogic.Instance.GetChallengeClearCount());
		textChallengeMaxCount.text = string.Format("{0}", GameLogic.Instance.GetChallengeTableCount());
		
		if(GameLogic.Instance.GetChallengeClearCount() < GameLogic.Instance.GetChallengeTableCount())
			challengeNotice.gameObject.SetActive(true);
		else
			challengeNotice.gameObject.SetActive(false);
		

		if(SkinManager.Instance.HasNewUnlockSkin()
         + RoadManager.Instance.HasNewUnlockSkin()
			+ TailManager.Instance.HasNewUnlockSkin() > 0)
		{
			PlayerPrefs.SetInt("SKIN_NOTICE", 1);
		}
			
		if(PlayerPrefs.GetInt("SKIN_NOTICE", 0) == 1)
			skinNotice.gameObject.SetActive(true);
		else
			skinNotice.gameObject.SetActive(false);
		
		int unlockCount = SkinManager.Instance.GetUnlockedCount() + RoadManager.Instance.GetUnlockedCount() + TailManager.Instance.GetUnlockedCount();
		int maxCount = SkinManager.Instance.GetMaxCount() + RoadManager.Instance.GetMaxCount() + TailManager.Instance.GetMaxCount();
		textSkinUnlockCount.text = string.Format("{0}", unlockCount);
		textSkinMaxCount.text = string.Format("{0}", maxCount);

		if(RaceManager.Instance.IsLastStageCleared() == true)
		{
			textRaceLevel.text = "Max";
			
		}
		else
		{
			textRaceLevel.text = string.Format("Track {0}", RaceManager.Instance.curStageId);
		}

		if(GameInfo.Instance.RacePlayCount > 0)
		{
			raceNotice.SetActive(false);
		}
		else
		{
			raceNotice.SetActive(true);
		}

		if (GameController.bShowChallenge) 
		{
			dcUtil.Log("GameController.bShowChallenge");
			GameController.bShowChallenge = false;
			OnChallenges ();
		}


		CheckNewSkin();
		StartCoroutine(RoutineShowTapToStart());

		if(VoodooSauce.GetPlayerCohort() == "RACE_MODE")
		{
			btnRace.SetActive(false);
		}	       
	}

	IEnumerator RoutineShowTapToStart()
	{
		yield return new WaitForSeconds(0.5f);

		UI.Instance.ready.ShowTapToStart();
	}

	public void ShowTapToStart()
	{
		panel.SetActive(true);
		StartHandMove();
	}

	public void StartHandMove()
	{
		if (seqHandMove != null)
			return;
		
		Vector3 pos = guideHand.rectTransform.localPosition;
		
		seqHandMove = DOTween.Sequence().Append(
			guideHand.rectTransform.DOLocalMoveX(pos.x + guideLine.rectTransform.rect.width - guideHand.rectTransform.rect.width * 0.5f, 1.5f))
			.Append(guideHand.rectTransform.DOLocalMoveX(pos.x, 1.5f))
			.SetLoops(-1);
	}
	
	public void CheckPremium()
	{
		if(VoodooSauce.IsPremium())
		{
			btnNoAds.interactable = false;
			btnRestore.interactable = false;
			btnNoAds_Android.interactable = false;
		}
	}
	
	public void OnVibrate(bool isOn)
	{
		GameInfo.Instance.UseVibrate = !isOn;
	}
    
    public void OnRestore()
    {
        VoodooSauce.RestorePurchases();
    }
	
	public void OnNoAds()
	{
		VoodooSauce.Purchase("com.evtator.colorroad.remove_ads");
	}
	
	public void OnRanking()
	{		
		GameCenter.ShowLeaderboard();
	}

	public void OnBalls()
	{
		UI.Instance.skin.Show();
	}
	
	public void OnChallenges()
	{
		UI.Instance.challenge.Show();
	}

	void InitSetting()
	{
		isSettingOn = false;
		GameObject[] set = settingIOS;
		#if UNITY_ANDROID
		set = settingAndroid;
		#endif
		for(int i=1; i<set.Length; i++)
		{
			GameObject child = set[i];
			child.SetActive(false);
		}
	}
	
	public void OnSetting()
	{
		GameObject[] set = settingIOS;
		#if UNITY_ANDROID
		set = settingAndroid;
		#endif
		if(!isSettingOn)
		{
			isSettingOn = true;
			for(int i=1; i<set.Length; i++)
			{
				GameObject child = set[i];
				child.SetActive(true);
				child.transform.position = set[0].transform.position;
				child.transform.DOKill();
				child.transform.DOBlendableLocalMoveBy(Vector3.up * -80.0f * i, i * 0.1f);
			}
		}
		else
		{
			isSettingOn = false;
			for(int i=1; i<set.Length; i++)
			{
				GameObject child = set[i];
				child.transform.DOKill();
				child.transform.DOMove(set[0].transform.position, i * 0.1f).onComplete = delegate()
				{
					child.SetActive(false);
				};
			}
		}
	}

	public void OnBuyHeart()
	{

		UI.Instance.buyHeartPopup.Show(delegate(){
			VoodooSauce.Purchase("com.evtator.colorroad.buy_revive_life");
		});
	}

	public void OnRace(bool useFadeOut=true)
	{
		if(useFadeOut == true)
			UI.Instance.fade.OutIn(0.1f, 0.1f, PerformOnRace);
		else
			PerformOnRace();
	}

	void PerformOnRace()
	{
		var mode = GameMode.RACE;
		var id = RaceManager.Instance.curStageId;
		var info = GameLogic.Instance.GetInfo(mode, id);

		GameLogic.Instance.StartMission(mode, id);
		
		UI.Instance.ready.gameObject.SetActive(false);
		UI.Instance.challengeReady.ShowRaceInfo(id, info.GetDesc());
	}

	public void ShowRatePopup()
	{
		if(GameInfo.PlayCount == 0) return;
		if(GameInfo.Instance.GetAchieveGameStat("PLAYGAMES") <= 15) return;

		if(PlayerPrefs.GetInt("Rate", 0) == 1) return;
		PlayerPrefs.SetInt("Rate", 1);
		
		UI.Instance.ratePopup.Show("Enjoying Color Road?", delegate()
		                                          {
#if UNITY_IPHONE
			Application.OpenURL("https://itunes.apple.com/in/app/colorroad/idYOUR_APP_ID?mt=8");
#elif UNITY_ANDROID
			Application.OpenURL("market://details?id=com.evtator.color_road");
#endif
		},
		delegate(){
			
		}
		);
	}
	
	void CheckNewSkin()
	{
		int newSkinId = SkinManager.Instance.GetNewUnlockSkinId();
		if(newSkinId > 0)
		{
			SkinManager.Instance.ConfirmNewUnlockSkin();
			RoadManager.Instance.ConfirmNewUnlockSkin();
			
			SkinInfo newSkinInfo = SkinManager.Instance.GetSkinInfo(newSkinId);
			UI.Instance.skinAlarmPopup.ShowNewSkin(newSkinInfo.icon, delegate(){
				GameInfo.Instance.ForceNoAds = true;
				GameController.Instance.gamestateEnd.OnGoMain();
				SkinManager.Instance.SetSkin(newSkinId);
			});  
			return;
		}
		
		newSkinId = RoadManager.Instance.GetNewUnlockSkinId();
		if(newSkinId > 0)
		{
			SkinManager.Instance.ConfirmNewUnlockSkin();
			RoadManager.Instance.ConfirmNewUnlockSkin();
			
			var info = RoadManager.Instance.GetInfo(newSkinId);
			UI.Instance.skinAlarmPopup.ShowNewSkin(info.icon, delegate(){
				RoadManager.Instance.SetSkin(newSkinId);
			});
			return;
		}
	}
}
