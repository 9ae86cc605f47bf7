using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.UI;

// The game started as the example starts it: the Ready scene loads Main, frames run through the
// engine stand-in and buttons are pressed by calling their handlers.
public class GameTests
{
	[SetUp]
	public void SetUp()
	{
		Engine.Reset();
		GameInfo.PlayCount = 0;
		GameStateReady.bShowFade = false;
		GameController.bShowChallenge = false;
		GameLogic.gameMode = GameMode.NORMAL;
		ObjectManager.usePreShow = true;
		VoodooSauce.storeAnswersPaid = id => false;
		Social.localUser.authenticated = false;
		Social.boards.Clear();
		Scenes.Register();
		Engine.LoadScene("Ready");
		Engine.Run(1);
	}

	static GameController Game { get { return GameController.Instance; } }
	static UI Screens { get { return UI.Instance; } }

	// Taps to start and passes the first run's tutorial.
	static void Play()
	{
		PlayerPrefs.SetInt("TUTORIAL", 1);
		Engine.Tap();
	}

	[Test]
	public void StartShowsTheReadyScreenAndATapStartsTheRun()
	{
		Assert.That(Game.curState, Is.SameAs(Game.gamestateReady));
		Assert.That(Screens.ready.textRaceLevel.text, Is.EqualTo("Track 1"));
		Assert.That(Screens.ready.textChallengeMaxCount.text, Is.EqualTo("5"));
		Assert.That(Screens.ready.panel.activeSelf, Is.True);
		Play();
		Assert.That(Game.IsPlaying(), Is.True);
		Assert.That(GameInfo.Instance.GetAchieveGameStat("PLAYGAMES"), Is.EqualTo(1));
	}

	[Test]
	public void FirstRunShowsTheTutorialWhoseOkBeginsPlay()
	{
		Engine.Tap();
		Assert.That(Screens.ingame.tutorial.gameObject.activeSelf, Is.True);
		Assert.That(Player.Instance.IsLive, Is.False);
		Screens.ingame.tutorial.OnOk();
		Engine.Run(1);
		Assert.That(Player.Instance.IsLive, Is.True);
	}

	[Test]
	public void ARunScoresBoxesAndBallsOfItsColourAndEndsAtTheTrackEnd()
	{
		Play();
		Engine.Run(2.5f);
		Assert.That(Player.Instance.color, Is.EqualTo("Red"));
		Assert.That(GameInfo.Instance.Score, Is.EqualTo(2));
		Assert.That(Player.Instance.combo, Is.EqualTo(1));
		Engine.Run(10);
		Assert.That(Game.curState, Is.SameAs(Game.gamestateEnd));
		Assert.That(Screens.ingame.result.activeSelf, Is.True);
		Assert.That(GameInfo.Instance.BestScore, Is.EqualTo(GameInfo.Instance.Score));
		Assert.That(Social.boards["SCORE"], Is.EqualTo(GameInfo.Instance.Score));
	}

	[Test]
	public void DraggingSteersWithinTheRoad()
	{
		Play();
		Engine.Drag(60);
		Assert.That(Player.Instance.transform.position.x, Is.EqualTo(1.2f).Within(0.01f));
		Engine.Drag(1000);
		Assert.That(Player.Instance.transform.position.x, Is.EqualTo(GameLogic.Instance.GetRoadWidth()));
	}

	[Test]
	public void ABallOfAnotherColourEndsTheRunUnlessInvincible()
	{
		Play();
		Engine.Run(1.2f);
		Player.Instance.ChangeColor("Green");
		Player.Instance.invincibleTime = 5;
		Engine.Run(1);
		Assert.That(Player.Instance.IsLive, Is.True);
		Player.Instance.invincibleTime = 0;
		Engine.Run(1.5f);
		Player.Instance.ChangeColor("Yellow");
		Engine.Run(1.5f);
		Assert.That(Game.curState, Is.SameAs(Game.gamestateEnd));
		Assert.That(Player.Instance.IsLive, Is.False);
	}

	[Test]
	public void LeavingTheMissLaneLosesTheComboOnce()
	{
		Play();
		Engine.Run(2.2f);
		Engine.Drag(100);
		Engine.Run(0.3f);
		Assert.That(Player.Instance.combo, Is.EqualTo(0));
		Assert.That(Screens.ingame.miss.activeSelf, Is.True);
		Assert.That(Player.Instance.CancelCombo(), Is.False);
	}

	[Test]
	public void DashSpeedsUpOnlyAfterItsCoolTime()
	{
		Play();
		Engine.Run(4.4f);
		float z = Player.Instance.transform.position.z;
		Engine.Run(0.5f);
		Assert.That(Player.Instance.transform.position.z - z, Is.EqualTo(7.5f).Within(0.6f));
		Assert.That(Player.Instance.DashCoolTime, Is.LessThan(1));
	}

	[Test]
	public void GuideArrowsMarkTheFirstRedBoxesOfAGroupAndBob()
	{
		var arrow = Engine.FindAll(typeof(GuideArrow)).Cast<GuideArrow>().First(a => a.gameObject.activeInHierarchy);
		Assert.That(StageManager.Instance.guideArrowCount, Is.EqualTo(2));
		float y = arrow.transform.localPosition.y;
		Engine.Run(0.5f);
		Assert.That(arrow.transform.localPosition.y, Is.EqualTo(y + 1).Within(0.05f));
	}

	[Test]
	public void TheGoalLineShattersAndBallLRSwings()
	{
		Play();
		Engine.Run(7);
		var lr = Engine.FindAll(typeof(BallLR)).Cast<BallLR>().First(b => b.gameObject.activeInHierarchy && b.ball != null && b.ball.transform.parent == b.transform);
		float x = lr.ball.transform.localPosition.x;
		Engine.Run(0.2f);
		Assert.That(lr.ball.transform.localPosition.x, Is.Not.EqualTo(x));
		Engine.Run(5);
		var shatter = Engine.FindAll(typeof(LevelShatter)).Cast<LevelShatter>().First(s => s.brokenObj.activeInHierarchy);
		Assert.That(shatter.gameObject.activeSelf, Is.False);
	}

	[Test]
	public void BestScoreIsKeptOnlyWhenBeaten()
	{
		GameInfo.Instance.BestScore = 100;
		Play();
		Engine.Run(12);
		Assert.That(GameInfo.Instance.BestScore, Is.EqualTo(100));
		Assert.That(GameInfo.Instance.BestTrack, Is.EqualTo(2));
	}

	[Test]
	public void ABoughtHeartRevivesTheRunWhereItStopped()
	{
		VoodooSauce.storeAnswersPaid = id => true;
		Play();
		Engine.Run(1.2f);
		Player.Instance.ChangeColor("Yellow");
		Engine.Run(1);
		Assert.That(Game.curState, Is.SameAs(Game.gamestateEnd));
		float z = Player.Instance.transform.position.z;
		Screens.ready.OnBuyHeart();
		Screens.buyHeartPopup.OnYes();
		Engine.Run(0.5f);
		Assert.That(Game.curState, Is.SameAs(Game.gamestateInGame));
		Assert.That(Player.Instance.transform.position.z, Is.GreaterThan(z));
	}

	[Test]
	public void GoingBackToMainRebuildsTheStageAndShowsTheRatePopupOncePast15Games()
	{
		GameInfo.Instance.IncreaseGameStat("PLAYGAMES", 15);
		Play();
		Engine.Run(12);
		Engine.Tap();
		Assert.That(Game.curState, Is.SameAs(Game.gamestateReady));
		Assert.That(Player.Instance.transform.position.z, Is.EqualTo(0));
		Assert.That(GameInfo.Instance.popupList, Is.EqualTo(new[] { Screens.ratePopup }));
		Screens.ratePopup.OnNo();
		Game.gamestateEnd.OnGoMain();
		Assert.That(GameInfo.Instance.popupList, Is.Empty);
	}

	[Test]
	public void SettingsOpenAndCloseAndTheToggleSwitchesVibration()
	{
		var ready = Screens.ready;
		ready.OnSetting();
		Assert.That(ready.settingIOS[1].activeSelf, Is.True);
		ready.OnSetting();
		Engine.Run(1);
		Assert.That(ready.settingIOS[1].activeSelf, Is.False);
		ready.OnVibrate(true);
		Assert.That(GameInfo.Instance.UseVibrate, Is.False);
		VibrationManager.lastMilliseconds = 0;
		dcUtil.Vibrate(VibrateLevel.Heavy);
		Assert.That(VibrationManager.lastMilliseconds, Is.EqualTo(0));
		ready.OnVibrate(false);
		dcUtil.Vibrate(VibrateLevel.Heavy);
		Assert.That(VibrationManager.lastMilliseconds, Is.GreaterThan(0));
	}

	[Test]
	public void AnUnpaidPurchaseShowsTheReasonAndAPaidOneRemovesAds()
	{
		Screens.ready.OnNoAds();
		Assert.That(Screens.noticePopup.gameObject.activeSelf, Is.True);
		Assert.That(Screens.noticePopup.text.text, Is.Not.Empty);
		Assert.That(VoodooSauce.IsPremium(), Is.False);
		VoodooSauce.storeAnswersPaid = id => true;
		Screens.ready.OnRestore();
		Assert.That(VoodooSauce.IsPremium(), Is.True);
		Assert.That(Screens.ready.btnNoAds.interactable, Is.False);
		Assert.That(Screens.noticePopup.text.text, Is.EqualTo("Success to remove Ads!"));
	}

	[Test]
	public void TheLeaderboardSignsInAndShowsTheScoreBoard()
	{
		Screens.ready.OnRanking();
		Assert.That(Social.localUser.authenticated, Is.True);
		GameCenter.ReportScore(7);
		Screens.ready.OnRanking();
		Assert.That(Social.shown, Is.EqualTo("[SCORE, 7]"));
	}

	[Test]
	public void SkinsShowLockedEntriesWithProgressAndANewPickIsAppliedOnLeaving()
	{
		Screens.ready.OnBalls();
		Engine.Run(0.5f);
		Assert.That(Screens.skin.curCount.text, Is.EqualTo(SkinManager.Instance.GetUnlockedCount().ToString()));
		// Skin 7 unlocks after 20 games.
		var locked = Engine.FindAll(typeof(UISkinButton)).Cast<UISkinButton>().First(b => b.skinId == 7);
		Assert.That(locked.gaugeBg.gameObject.activeSelf, Is.True);
		GameInfo.Instance.IncreaseGameStat("PLAYGAMES", 5);
		locked.OnSelect();
		Assert.That(Screens.skinPopup.gameObject.activeSelf, Is.True);
		Assert.That(Screens.skinPopup.count.text, Is.EqualTo("5"));
		GameInfo.Instance.IncreaseGameStat("PLAYGAMES", 15);
		Screens.skin.Show();
		locked.OnSelect();
		Screens.skin.OnExit();
		Assert.That(SkinManager.Instance.skinId, Is.EqualTo(locked.skinId));
		Assert.That(PlayerPrefs.GetInt("SKINID"), Is.EqualTo(locked.skinId));
	}
}
