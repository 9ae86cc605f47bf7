using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.UI;

// The game started as the example starts it: the Ready scene loads Main, frames run through the
// engine stand-in and buttons are pressed by calling their handlers.
public class GameTests
{
	/// <summary>
	/// Engine.Reset goes first so the objects of the previous test are gone before any static is
	/// reset. Run(1) lets the Ready scene finish loading Main, so every test begins on the ready
	/// screen.
	/// </summary>
	[SetUp]
	public void SetUp()
	{
		Engine.Reset();
		GameInfo.PlayCount = 0;
		GameStateReady.bShowFade = false;
		GameController.bShowChallenge = false;
		GameLogic.gameMode = GameMode.NORMAL;
		ObjectManager.usePreShow = true;
		// Tests that buy something set the store to answer paid, so it is put back to unpaid here.
		VoodooSauce.storeAnswersPaid = id => false;
		// The Social stub keeps its user and boards in static fields. Clearing them lets the
		// leaderboard test expect exactly one board.
		Social.localUser.authenticated = false;
		Social.boards.Clear();
		Scenes.Register();
		Engine.LoadScene("Ready");
		Engine.Run(1);
	}

	/// <summary>
	/// These are read fresh on each use, because a scene load replaces the controller and UI, as
	/// the demo-scripts test shows.
	/// </summary>
	static GameController Game { get { return GameController.Instance; } }
	static UI Screens { get { return UI.Instance; } }

	// Taps to start and passes the first run's tutorial.
	static void Play()
	{
		// Marking the tutorial as seen keeps the tap from opening it. Without this, the first-run
		// test shows the tap stops at the tutorial.
		PlayerPrefs.SetInt("TUTORIAL", 1);
		Engine.Tap();
	}

	[Test]
	public void StartShowsTheReadyScreenAndATapStartsTheRun()
	{
		Assert.That(Game.curState, Is.SameAs(Game.gamestateReady));
		Assert.That(Screens.ready.textRaceLevel.text, Is.EqualTo("Track 1"));
		Assert.That(Screens.ready.textChallengeMaxCount.text, Is.EqualTo("30"));
		Assert.That(Screens.ready.panel.activeSelf, Is.True);
		// With the skin screen open, the tap in Play must not start the run. The state stays Ready
		// until OnExit and half a second of frames close that screen.
		Screens.ready.OnBalls();
		Play();
		Assert.That(Game.curState, Is.SameAs(Game.gamestateReady));
		Screens.skin.OnExit();
		Engine.Run(0.5f);
		Engine.Tap();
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
		// After 2.5 seconds the player has met two items of its colour, so the score is 2 and the
		// combo is 1.
		Engine.Run(2.5f);
		Assert.That(Player.Instance.color, Is.EqualTo("Red"));
		Assert.That(GameInfo.Instance.Score, Is.EqualTo(2));
		Assert.That(Player.Instance.combo, Is.EqualTo(1));
		// Ten more seconds reach the end of the track, and the run's score becomes both the best
		// score and the score reported to the SCORE board.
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
		// A drag of 60 moves the player to x = 1.2. A drag of 1000 would go far past the road, so
		// the player stops exactly at GetRoadWidth.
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
		// With time left on invincibility, the Green player passes a ball of another colour and
		// stays live. Once the time is zeroed, the Yellow player is stopped.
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
		// At 2.2 seconds the player is in the lane where leaving loses the combo. The drag moves
		// it out, and 0.3 seconds later the miss shows.
		Engine.Run(2.2f);
		Engine.Drag(100);
		Engine.Run(0.3f);
		Assert.That(Player.Instance.combo, Is.EqualTo(0));
		Assert.That(Screens.ingame.miss.activeSelf, Is.True);
		// The combo is already lost, so a second cancel reports false.
		Assert.That(Player.Instance.CancelCombo(), Is.False);
	}

	[Test]
	public void DashSpeedsUpOnlyAfterItsCoolTime()
	{
		Play();
		Engine.Run(4.4f);
		float z = Player.Instance.transform.position.z;
		Engine.Run(0.5f);
		// From 4.4 to 4.9 seconds the player is expected to cover about 7.5 units, within 0.6,
		// while the dash cool time has dropped below 1.
		Assert.That(Player.Instance.transform.position.z - z, Is.EqualTo(7.5f).Within(0.6f));
		Assert.That(Player.Instance.DashCoolTime, Is.LessThan(1));
	}

	[Test]
	public void GuideArrowsMarkTheFirstRedBoxesOfAGroupAndBob()
	{
		// The arrows exist straight after SetUp, before any run, so the first active arrow is
		// taken.
		var arrow = Engine.FindAll(typeof(GuideArrow)).Cast<GuideArrow>().First(a => a.gameObject.activeInHierarchy);
		Assert.That(StageManager.Instance.guideArrowCount, Is.EqualTo(2));
		float y = arrow.transform.localPosition.y;
		Engine.Run(0.5f);
		// The arrow is expected to rise by 1 in half a second of bobbing.
		Assert.That(arrow.transform.localPosition.y, Is.EqualTo(y + 1).Within(0.05f));
	}

	[Test]
	public void TheGoalLineShattersAndBallLRSwings()
	{
		Play();
		Engine.Run(7);
		// Only a BallLR whose ball is still its own child swings, so the search skips the others.
		var lr = Engine.FindAll(typeof(BallLR)).Cast<BallLR>().First(b => b.gameObject.activeInHierarchy && b.ball != null && b.ball.transform.parent == b.transform);
		float x = lr.ball.transform.localPosition.x;
		Engine.Run(0.2f);
		Assert.That(lr.ball.transform.localPosition.x, Is.Not.EqualTo(x));
		Engine.Run(5);
		var shatter = Engine.FindAll(typeof(LevelShatter)).Cast<LevelShatter>().First(s => s.brokenObj.activeInHierarchy);
		// The shattered goal line shows its broken object while the LevelShatter object itself is
		// switched off.
		Assert.That(shatter.gameObject.activeSelf, Is.False);
	}

	[Test]
	public void BestScoreIsKeptOnlyWhenBeaten()
	{
		// A best score of 100 is out of reach in one run, so it stays. The best track still moves
		// on to 2.
		GameInfo.Instance.BestScore = 100;
		Play();
		Engine.Run(12);
		Assert.That(GameInfo.Instance.BestScore, Is.EqualTo(100));
		Assert.That(GameInfo.Instance.BestTrack, Is.EqualTo(2));
	}

	[Test]
	public void ABoughtHeartRevivesTheRunWhereItStopped()
	{
		// The store answers paid, so the heart bought after the stop is granted at once.
		VoodooSauce.storeAnswersPaid = id => true;
		Play();
		Engine.Run(1.2f);
		Player.Instance.ChangeColor("Yellow");
		Engine.Run(1);
		Assert.That(Game.curState, Is.SameAs(Game.gamestateEnd));
		// The run ends at 2.2 seconds with the player at z. After the revive the player must move
		// on past z instead of starting over.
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
		// Fifteen games recorded beforehand, plus this run, put the count past 15, so the rate
		// popup is listed on the way back.
		GameInfo.Instance.IncreaseGameStat("PLAYGAMES", 15);
		Play();
		Engine.Run(12);
		Engine.Tap();
		Assert.That(Game.curState, Is.SameAs(Game.gamestateReady));
		Assert.That(Player.Instance.transform.position.z, Is.EqualTo(0));
		Assert.That(GameInfo.Instance.popupList, Is.EqualTo(new[] { Screens.ratePopup }));
		Screens.ratePopup.OnNo();
		// Going to Main again leaves no popup listed.
		Game.gamestateEnd.OnGoMain();
		Assert.That(GameInfo.Instance.popupList, Is.Empty);
	}

	[Test]
	public void SettingsOpenAndCloseAndTheToggleSwitchesVibration()
	{
		var ready = Screens.ready;
		ready.OnSetting();
		Assert.That(ready.settingIOS[1].activeSelf, Is.True);
		// The second OnSetting starts closing the panel, which is inactive only after the frames
		// of Run(1).
		ready.OnSetting();
		Engine.Run(1);
		Assert.That(ready.settingIOS[1].activeSelf, Is.False);
		// OnVibrate(true) switches vibration off, so UseVibrate reads false. lastMilliseconds is
		// zeroed so that only the later Vibrate calls can set it.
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
		// The stub store answers unpaid with a reason, and that reason shows in the notice text.
		Screens.ready.OnNoAds();
		Assert.That(Screens.noticePopup.gameObject.activeSelf, Is.True);
		Assert.That(Screens.noticePopup.text.text, Is.Not.Empty);
		Assert.That(VoodooSauce.IsPremium(), Is.False);
		VoodooSauce.storeAnswersPaid = id => true;
		// Once the store answers paid, restoring makes the player premium, disables the no-ads
		// button and replaces the notice text.
		Screens.ready.OnRestore();
		Assert.That(VoodooSauce.IsPremium(), Is.True);
		Assert.That(Screens.ready.btnNoAds.interactable, Is.False);
		Assert.That(Screens.noticePopup.text.text, Is.EqualTo("Success to remove Ads!"));
	}

	[Test]
	public void TheLeaderboardSignsInAndShowsTheScoreBoard()
	{
		// The first OnRanking signs in. The second shows the boards.
		Screens.ready.OnRanking();
		Assert.That(Social.localUser.authenticated, Is.True);
		GameCenter.ReportScore(7);
		Screens.ready.OnRanking();
		// The Social stub joins its single board's KeyValuePair into "[SCORE, 7]".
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
		// Five games give a count of "5" toward the unlock. Another 15 make 20, and Show refreshes
		// the buttons before the pick is tried again.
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
		Assert.That(Screens.skin.gameObject.activeSelf, Is.False);
	}

	[Test]
	public void ANewRoadPickChangesTheMapsRoadMaterialsOnLeaving()
	{
		// Road 2 unlocks with one challenge cleared.
		PlayerPrefs.SetInt("CHALLENGE_1", 1);
		Screens.road.Show();
		Engine.Run(0.5f);
		Engine.FindAll(typeof(UIRoadButton)).Cast<UIRoadButton>().First(b => b.roadId == 2).OnSelect();
		Screens.road.OnExit();
		var road = RoadManager.Instance.curRoadInfo;
		Assert.That(RoadManager.Instance.roadId, Is.EqualTo(2));
		Assert.That(StageManager.Instance.maps[0].GetComponent<MeshRenderer>().material, Is.SameAs(road.road1));
		Assert.That(StageManager.Instance.maps[1].GetComponent<MeshRenderer>().material, Is.SameAs(road.road2));
	}

	[Test]
	public void TrailsAreBoughtWithStarsPickedAndAppliedOnLeaving()
	{
		Screens.tail.Show();
		Engine.Run(0.5f);
		var button = Engine.FindAll(typeof(UITailButton)).Cast<UITailButton>().First(b => b.tailId == 2);
		// A trail costs 100 stars. With 99 the purchase is refused, and with 150 it succeeds,
		// leaving 50.
		GameInfo.Instance.Star = 99;
		button.OnSelect();
		Screens.buySkinPopup.OnYes();
		Engine.Run(0.5f);
		Assert.That(Screens.noticePopup.text.text, Is.EqualTo("Not enough star."));
		Assert.That(TailManager.Instance.GetTable(2).IsUnlocked(), Is.False);
		GameInfo.Instance.Star = 150;
		button.OnSelect();
		Screens.buySkinPopup.OnYes();
		Engine.Run(0.5f);
		Assert.That(GameInfo.Instance.Star, Is.EqualTo(50));
		// Selecting the bought trail picks it, and OnExit saves the pick as TAILID.
		button.OnSelect();
		Screens.tail.OnExit();
		Assert.That(TailManager.Instance.tailId, Is.EqualTo(2));
		Assert.That(PlayerPrefs.GetInt("TAILID"), Is.EqualTo(2));
	}

	[Test]
	public void ASkinUnlockedByAStatIsAnnouncedAndItsOkPutsItOn()
	{
		// Twenty games reach the unlock of skin 7, so showing the ready screen announces it.
		GameInfo.Instance.IncreaseGameStat("PLAYGAMES", 20);
		Screens.ready.Show();
		Assert.That(Screens.skinAlarmPopup.gameObject.activeSelf, Is.True);
		Screens.skinAlarmPopup.OnYes();
		Engine.Run(0.5f);
		Assert.That(SkinManager.Instance.skinId, Is.EqualTo(7));
		Assert.That(Game.curState, Is.SameAs(Game.gamestateReady));
	}

	[Test]
	public void AChallengeStartsFromItsEntryAndIsCountedOnlyWhenItsScoreIsReached()
	{
		Screens.ready.OnChallenges();
		Assert.That(Screens.challenge.textClearCount.text, Is.EqualTo("0/30"));
		Assert.That(Screens.challenge.entries[1].text, Is.EqualTo("Classic: Reach 20 point"));
		// A challenge whose target the 12-second run cannot reach is not counted. The one chosen
		// next is counted.
		Screens.challenge.OnSelect(10);
		Assert.That(Screens.challengeReady.textDesc.text, Is.EqualTo("Reach 100 point"));
		Play();
		Engine.Run(12);
		Assert.That(GameLogic.Instance.GetChallengeClearCount(), Is.EqualTo(0));
		Engine.Tap();
		Screens.challenge.OnSelect(1);
		Engine.Tap();
		Engine.Run(12);
		Assert.That(GameLogic.Instance.GetChallengeClearCount(), Is.EqualTo(1));
		Engine.Tap();
		Assert.That(Screens.challenge.gameObject.activeSelf, Is.True);
		Assert.That(Screens.challenge.textClearCount.text, Is.EqualTo("1/30"));

		// A speed challenge rolls faster and counts under its own type, once road 2's unlock
		// announced by the first clear is closed.
		Screens.skinAlarmPopup.OnNo();
		Screens.challenge.OnSelect(16);
		Engine.Tap();
		Engine.Run(1);
		// In the speed challenge the player is expected to cover about 15 units in its first
		// second.
		Assert.That(Player.Instance.transform.position.z, Is.EqualTo(15).Within(1));
		Engine.Run(11);
		Assert.That(GameInfo.Instance.GetAchieveGameStat(7), Is.EqualTo(1));
		Assert.That(GameInfo.Instance.GetAchieveGameStat(3), Is.EqualTo(1));
		Engine.Tap();
		Assert.That(Screens.challenge.entries[15].text, Is.EqualTo("Clear Speed: Reach 10 point"));
	}

	[Test]
	public void ARaceRunsAgainstRivalsFollowingTheGuidesAndAClearMovesOnToTheNextTrack()
	{
		Screens.ready.OnRace();
		Engine.Run(0.5f);
		Assert.That(Screens.challengeReady.textDesc.text, Is.EqualTo("Clear race track 1"));
		var rival = Game.rivals[0];
		Assert.That(rival.gameObject.activeSelf, Is.True);
		Play();
		Engine.Run(0.5f);
		Assert.That(rival.transform.position.x, Is.GreaterThan(-GameLogic.Instance.GetRoadWidth()));
		Engine.Run(12);
		Assert.That(RaceManager.Instance.curStageId, Is.EqualTo(2));
		Engine.Tap();
		Assert.That(Screens.ready.textRaceLevel.text, Is.EqualTo("Track 2"));
	}

	[Test]
	public void TheLastRaceTrackClearedShowsMax()
	{
		// Track 30 is taken as the last one. Clearing it keeps curStageId at 30 and the ready
		// screen shows "Max".
		RaceManager.Instance.curStageId = 30;
		GameInfo.Instance.IncreaseGameStat("RACECLEAR", 29);
		RaceManager.Instance.StageClear();
		Assert.That(RaceManager.Instance.curStageId, Is.EqualTo(30));
		Assert.That(RaceManager.Instance.IsLastStageCleared(), Is.True);
		Screens.ready.Show();
		Assert.That(Screens.ready.textRaceLevel.text, Is.EqualTo("Max"));
	}

	[Test]
	public void MsgBoxActionsRunOnceAndOpenPopupsAreListed()
	{
		int yes = 0, no = 0;
		Screens.noticePopup.Show("a", () => yes++, () => no++);
		Assert.That(GameInfo.Instance.popupList, Does.Contain(Screens.noticePopup));
		// The second OnYes must not run the yes action again, so yes ends at 1.
		Screens.noticePopup.OnYes();
		Screens.noticePopup.OnYes();
		Engine.Run(0.5f);
		Screens.noticePopup.OnNo();
		Assert.That(yes, Is.EqualTo(1));
		Assert.That(no, Is.EqualTo(1));
		Assert.That(GameInfo.Instance.popupList, Is.Empty);
		Assert.That(Screens.noticePopup.gameObject.activeSelf, Is.False);
	}

	[Test]
	public void EffectsChangeAlphaFillAndTheScreenAsFramesRun()
	{
		// The test starts from a bare engine with no Run, so the fade-in is caught partway: after
		// two steps of 0.1 its alpha is expected near 0.25. SetUp then restores the usual start.
		Engine.Reset();
		Engine.LoadScene("Ready");
		Engine.Step(0.1f);
		var fadeIn = Engine.FindAll(typeof(FadeIn)).Single().GetComponent<CanvasRenderer>();
		Engine.Step(0.1f);
		Assert.That(fadeIn.GetAlpha(), Is.EqualTo(0.25f).Within(0.01f));
		SetUp();
		var hand = Screens.ready.guideHand.GetComponent<CanvasRenderer>();
		float alpha = hand.GetAlpha();
		Engine.Run(0.2f);
		Assert.That(hand.GetAlpha(), Is.Not.EqualTo(alpha));
		var miss = Screens.ingame.miss.GetComponent<CanvasRenderer>();
		Screens.ingame.gameObject.SetActive(true);
		Screens.ingame.ShowMiss();
		Engine.Run(0.2f);
		Assert.That(miss.GetAlpha(), Is.LessThan(1));
		var radial = Engine.FindAll(typeof(ActionRadial)).Cast<ActionRadial>().Single();
		bool done = false;
		// Filling the radial takes about one second: half full at 0.5 seconds, and after 1.1
		// seconds it is done and hidden.
		radial.Begin(() => done = true);
		Engine.Run(0.5f);
		Assert.That(radial.image.fillAmount, Is.EqualTo(0.5f).Within(0.05f));
		Engine.Run(0.6f);
		Assert.That(done && !radial.gameObject.activeSelf, Is.True);
		Assert.That(Engine.Screen.drawnWith.GetFloat("_Amount"), Is.EqualTo(1));
	}

	[Test]
	public void DemoScriptsStartButtonFadesToItsScene()
	{
		var before = Game;
		// Pressing the GUI button labelled Start loads a scene. Run(1) lets the old controller be
		// destroyed, so the stub's == reports it as null.
		Engine.ClickGui("Start");
		Engine.Run(1);
		Assert.That(before == null, Is.True);
		Assert.That(Game.curState, Is.SameAs(Game.gamestateReady));
	}

	[Test]
	public void DcUtilDelaysCallbacksAndReadsTheIOSVersion()
	{
		bool called = false;
		dcUtil.Instance.DelayCallback(() => called = true, 0.5f);
		Engine.Run(0.4f);
		Assert.That(called, Is.False);
		Engine.Run(0.2f);
		Assert.That(called, Is.True);
		// An iOS version string gives its major and minor version, 9.3 here. Any other system
		// gives -1.
		SystemInfo.operatingSystem = "iOS 9.3.5";
		Assert.That(dcUtil.Instance.iOSVersion, Is.EqualTo(9.3f).Within(0.001f));
		SystemInfo.operatingSystem = "Android 12";
		Assert.That(dcUtil.Instance.iOSVersion, Is.EqualTo(-1));
	}
}
