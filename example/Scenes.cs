/*
 * The engine's part that Unity's scene files play: builds the objects of the two scenes, "Ready"
 * and "Main", with each inspector field that the scripts read. Art is blank placeholders.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Index 0 is red, 1 green and 2 yellow; the names, tags and the BallLR colour fields set in
	/// BuildManagers all rely on this order.
	/// </summary>
	static readonly string[] colors = { "Red", "Green", "Yellow" };

	// The number of skins in SkinManager's table.
	const int SkinCount = 24;

	/// <summary>
	/// Must run before the first Engine.LoadScene, since loading looks a scene up by the name given
	/// here.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Ready", BuildReady);
		Engine.RegisterScene("Main", BuildMain);
	}

	/// <summary>
	/// Passing false to SetParent keeps the new object's local position, so At sets positions
	/// relative to the parent; a null parent leaves the object at the scene root.
	/// </summary>
	static GameObject Obj(string name, Transform parent, params Type[] types)
	{
		var go = new GameObject(name, types);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		return go;
	}

	/// <summary>
	/// Adds a RectTransform together with T, as UI objects carry, and returns the T component.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Obj(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// Places the object at height 0 on the road plane and gives it a tag; "Untagged" leaves it
	/// untagged.
	/// </summary>
	static GameObject At(GameObject go, float x, float z, string tag = "Untagged")
	{
		go.transform.localPosition = new Vector3(x, 0, z);
		go.tag = tag;
		return go;
	}

	static void BuildReady()
	{
		// Starts inactive and is handed to ReadyController as its fade field.
		var fade = Obj("Fade", null, typeof(CanvasRenderer), typeof(FadeIn));
		fade.SetActive(false);
		Obj("ReadyController", null, typeof(ReadyController)).GetComponent<ReadyController>().fade = fade;
	}

	static void BuildMain()
	{
		// When a SkinManager is already there from an earlier load, the managers and the static
		// prefabs are reused instead of being built a second time.
		if (UnityEngine.Object.FindObjectOfType<SkinManager>() == null)
		{
			BuildManagers();
		}

		Obj("GameInfo", null, typeof(GameInfo));
		var logic = Obj("GameLogic", null, typeof(GameLogic)).GetComponent<GameLogic>();
		Obj("RaceManager", null, typeof(RaceManager));
		// These three components share one object.
		Obj("dcUtil", null, typeof(dcUtil), typeof(IAPPurchase), typeof(GameCenter));
		Obj("Demo", null, typeof(DemoScript)).GetComponent<DemoScript>().scene = "Main";

		// The stage reads its goal line and guide arrow from the kept prefabs, so BuildManagers
		// must have run at least once before this line.
		var stage = Obj("StageManager", null, typeof(StageManager)).GetComponent<StageManager>();
		stage.goalLinePrefab = prefabs.goalLine;
		stage.guideArrow = prefabs.guideArrow;
		// roadWidth is a field initializer, so its value can be read here before GameLogic's own
		// start-up; the maps use it to place objects one lane to each side.
		stage.maps = new[] { BuildMap1(logic.roadWidth), BuildMap2(logic.roadWidth) };

		// The player sits in the middle lane, x 0, and is the only Player left active.
		var player = BuildPlayer("Player", 0, false, 0);
		player.cameraRig = Obj("CameraRig", player.transform, typeof(GrayScale)).transform;
		player.cameraRig.GetComponent<GrayScale>().CustomShader = new Shader();
		var controller = Obj("GameController", null, typeof(GameController)).GetComponent<GameController>();
		// The rivals sit one road width to the left and right, for example at -1.8 and 1.8 with
		// the default width; they start inactive and ResetStage turns them on only in a race.
		controller.rivals = new[] { BuildPlayer("Rival1", -logic.roadWidth, true, 0), BuildPlayer("Rival2", logic.roadWidth, true, 1) };

		BuildUI();
	}

	static Player BuildPlayer(string name, float x, bool isAI, int aiIndex)
	{
		var player = At(Obj(name, null, typeof(Player)), x, 0).GetComponent<Player>();
		player.isAI = isAI;
		player.aiIndex = aiIndex;
		// The child's Collider is the object that GameController.FindPlayer compares against to
		// tell which Player touched a ball.
		player.sphere = Obj("PlayerSphere", player.transform, typeof(Collider));
		// AI players start inactive.
		player.gameObject.SetActive(!isAI);
		return player;
	}

	// A map's leaf children name the pooled objects that Map.Init puts in their place; the
	// tagged ones are the rivals' guides in a race.
	static Map BuildMap1(float w)
	{
		var map = Obj("Map1", null, typeof(Map), typeof(MeshRenderer)).GetComponent<Map>();
		// Positions run along z; Map1's objects lie between z 0 and 45.
		At(Obj("Jump_Box_Red", map.transform), 0, 10, "Red");
		At(Obj("RedSphere", map.transform), 0, 20, "Red");
		// One lane to the right at z 25, with a trigger stretched to 6 along the road.
		var miss = At(Obj("MissChecker", map.transform, typeof(MissChecker), typeof(Collider)), w, 25);
		miss.GetComponent<Collider>().size = new Vector3(1, 1, 6);
		// Group only holds children, so it is not a leaf itself; its three children are.
		var group = Obj("Group", map.transform);
		At(Obj("Jump_Box_Green", group.transform), 0, 30, "Green");
		At(Obj("GreenSphere", group.transform), 0, 40, "Green");
		At(Obj("RedSphere", group.transform), -w, 40, "Red");
		At(Obj("Dash", map.transform), 0, 45);
		return map;
	}

	static Map BuildMap2(float w)
	{
		// Map2's origin is at z 50, so its children at local z 10 to 40 stand at z 60 to 90 and
		// follow Map1's last object at z 45.
		var map = At(Obj("Map2", null, typeof(Map), typeof(MeshRenderer)), 0, 50).GetComponent<Map>();
		map.roadMaterialType = 2;
		At(Obj("Jump_Box_Yellow", map.transform), 0, 10, "Yellow");
		var lr = At(Obj("BallLR", map.transform, typeof(BallLR)), 0, 20, "Yellow");
		lr.GetComponent<BallLR>().color = BallLR.BallColor.YELLOW;
		// Kept inactive in the scene.
		lr.SetActive(false);
		At(Obj("YellowSphere", map.transform), 0, 30, "Yellow");
		At(Obj("RedSphere", map.transform), -w, 40, "Red");
		return map;
	}

	/// <summary>
	/// Holds the root of the kept templates and the two templates that BuildMain hands to the
	/// StageManager on every load.
	/// </summary>
	class Prefabs
	{
		public GameObject root, goalLine, guideArrow;
	}

	/// <summary>
	/// Set only by BuildManagers and static, so it outlives scene loads; it stays null until the
	/// first Main load.
	/// </summary>
	static Prefabs prefabs;

	/// <summary>
	/// Every template hangs under the inactive root, so templates are never active in the hierarchy
	/// themselves; prefabs.root must be set first.
	/// </summary>
	static GameObject Prefab(string name, string tag, params Type[] types)
	{
		var go = Obj(name, prefabs.root.transform, types);
		go.tag = tag;
		return go;
	}

	// Kept across loads like Unity's assets and the managers that DontDestroyOnLoad keeps.
	static void BuildManagers()
	{
		prefabs = new Prefabs { root = Obj("Prefabs", null) };
		// Deactivating the root before any template is added keeps all templates from running as
		// live objects.
		prefabs.root.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(prefabs.root);

		var balls = new GameObject[3];
		var boxes = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			balls[i] = Prefab(colors[i] + "Sphere", colors[i], typeof(Ball), typeof(Collider));
			boxes[i] = Prefab("Jump_Box_" + colors[i], colors[i], typeof(Platform), typeof(Collider));
		}
		var ballLR = Prefab("BallLR", "Untagged", typeof(BallLR)).GetComponent<BallLR>();
		ballLR.ballRed = balls[0];
		ballLR.ballGreen = balls[1];
		ballLR.ballYellow = balls[2];

		var skins = Obj("SkinManager", null, typeof(SkinManager)).GetComponent<SkinManager>();
		// All 24 skins share the same three balls and boxes and the one BallLR; only the player
		// balls are made for each skin.
		skins.skinList = new SkinInfo[SkinCount];
		for (int i = 0; i < skins.skinList.Length; i++)
		{
			var info = skins.skinList[i] = Prefab("Skin" + (i + 1), "Untagged", typeof(SkinInfo)).GetComponent<SkinInfo>();
			info.icon = new Sprite();
			info.ball1 = info.combo1 = balls[0];
			info.ball2 = info.combo2 = balls[1];
			info.ball3 = info.combo3 = balls[2];
			info.jumpbox1 = boxes[0];
			info.jumpbox2 = boxes[1];
			info.jumpbox3 = boxes[2];
			info.ballLR = info.comboLR = ballLR.gameObject;
			info.playerBall = Prefab("PlayerBall", "Untagged");
			info.playerBall_Green = Prefab("PlayerBall_Green", "Untagged");
			info.playerBall_Yellow = Prefab("PlayerBall_Yellow", "Untagged");
		}

		var roads = Obj("RoadManager", null, typeof(RoadManager)).GetComponent<RoadManager>();
		// 15 roads and, below, 5 tails; BuildUI makes the same number of list buttons, so the
		// counts have to change together.
		roads.roadList = new RoadInfo[15];
		for (int i = 0; i < roads.roadList.Length; i++)
		{
			var info = roads.roadList[i] = Prefab("Road" + (i + 1), "Untagged", typeof(RoadInfo)).GetComponent<RoadInfo>();
			info.icon = new Sprite();
			// Each road gets two blank materials named after it, for example "Road1_1" and
			// "Road1_2".
			info.road1 = new Material(null) { name = info.name + "_1" };
			info.road2 = new Material(null) { name = info.name + "_2" };
		}

		var tails = Obj("TailManager", null, typeof(TailManager)).GetComponent<TailManager>();
		tails.tailList = new TailInfo[5];
		for (int i = 0; i < tails.tailList.Length; i++)
		{
			tails.tailList[i] = Prefab("Tail" + (i + 1), "Untagged", typeof(TailInfo)).GetComponent<TailInfo>();
			tails.tailList[i].icon = new Sprite();
		}

		var objects = Obj("ObjectManager", null, typeof(ObjectManager)).GetComponent<ObjectManager>();
		objects.dash = Prefab("Dash", "Untagged", typeof(Dash), typeof(Collider));
		objects.fxSplash = Prefab("FxSplash", "Untagged");
		objects.fxBallGlow = Prefab("FxBallGlow", "Untagged");
		objects.fxGlowParticle = Prefab("FxGlowParticle", "Untagged");
		objects.fxPoint = Prefab("FxPoint", "Untagged", typeof(Text));

		prefabs.guideArrow = Prefab("GuideArrow", "Untagged", typeof(GuideArrow));
		prefabs.goalLine = Prefab("GoalLine", "Untagged", typeof(GoalLine));
		// levelLine is set to the new child, and the next line finds that same child by name to
		// give its renderer a material.
		prefabs.goalLine.GetComponent<GoalLine>().levelLine = Obj("LevelLine", prefabs.goalLine.transform, typeof(MeshRenderer));
		prefabs.goalLine.transform.Find("LevelLine").GetComponent<MeshRenderer>().material = new Material(null);
		// Sits 1 unit behind the goal line with a trigger 6 wide across the road.
		var shatter = At(Obj("Level_Shatter_Base", prefabs.goalLine.transform, typeof(LevelShatter), typeof(Collider)), 0, -1);
		shatter.GetComponent<Collider>().size = new Vector3(6, 1, 1);
		var broken = Obj("Broken", prefabs.goalLine.transform);
		// The broken pieces start hidden and are handed to the LevelShatter.
		broken.SetActive(false);
		shatter.GetComponent<LevelShatter>().brokenObj = broken;
	}

	/// <summary>
	/// Builds the text, title, yes, no and box parts every popup reads, leaves the popup closed and
	/// returns it as MsgBox, so callers cast to the subtype they asked for.
	/// </summary>
	static MsgBox Popup<T>(string name, Transform parent) where T : MsgBox
	{
		var box = Add<T>(name, parent);
		box.text = Add<Text>("Text", box.transform);
		box.textTitle = Add<Text>("Title", box.transform);
		box.textYes = Add<Text>("Yes", box.transform);
		box.textNo = Add<Text>("No", box.transform);
		box.box = Add<Image>("Box", box.transform);
		box.gameObject.SetActive(false);
		return box;
	}

	static UISkinConditionPopup SkinPopup(string name, Transform parent)
	{
		var popup = (UISkinConditionPopup)Popup<UISkinConditionPopup>(name, parent);
		popup.icon = Add<Image>("Icon", popup.transform);
		popup.gauge = Add<Image>("Gauge", popup.transform);
		popup.count = Add<Text>("Count", popup.transform);
		popup.max = Add<Text>("Max", popup.transform);
		popup.desc = Add<Text>("Desc", popup.transform);
		popup.price = Add<Text>("Price", popup.transform);
		return popup;
	}

	// A list screen: the sliding panel first, the counts, and a button for each id.
	static T List<T, B>(string name, Transform parent, int count, Action<B, int> setId) where T : MonoBehaviour where B : MonoBehaviour
	{
		var screen = Add<T>(name, parent);
		Obj("Panel", screen.transform, typeof(RectTransform));
		// The list screens and their buttons share field names but no common type, so the fields
		// are set through dynamic; a wrong name only fails at run time when the scene is built.
		dynamic list = screen;
		list.curCount = Add<Text>("CurCount", screen.transform);
		list.maxCount = Add<Text>("MaxCount", screen.transform);
		list.starCount = Add<Text>("StarCount", screen.transform);
		var scroll = Add<ScrollRect>("Scroll", screen.transform);
		scroll.viewport = (RectTransform)Obj("Viewport", scroll.transform, typeof(RectTransform)).transform;
		var content = Obj("Content", scroll.transform, typeof(RectTransform));
		scroll.content = (RectTransform)content.transform;
		list.scrollRect = scroll;
		list.content = content;
		// Ids start at 1, so with 5 buttons they are named Button1 to Button5 and get ids 1 to 5.
		for (int id = 1; id <= count; id++)
		{
			var button = Add<B>("Button" + id, content.transform);
			dynamic b = button;
			b.skin = Add<Image>("Skin", button.transform);
			b.selected = Add<Image>("Selected", button.transform);
			b.unlocked = Add<Image>("Unlocked", button.transform);
			b.gaugeBg = Add<Image>("GaugeBg", button.transform);
			b.gauge = Add<Image>("Gauge", button.transform);
			// Runs after the shared images are in place, so a setter may add more parts, as the
			// tail list does with Price.
			setId(button, id);
		}
		screen.gameObject.SetActive(false);
		return screen;
	}

	static void BuildUI()
	{
		var ui = Obj("UI", null, typeof(RectTransform), typeof(UI)).GetComponent<UI>();
		var t = ui.transform;

		var ready = ui.ready = Add<UIReady>("Ready", t);
		// The tap-to-start panel starts hidden; GameController.Update only ends the ready state
		// while this panel, or the challenge info, is active.
		ready.panel = Obj("TapToStart", ready.transform);
		ready.panel.SetActive(false);
		ready.panelAndroid = Obj("PanelAndroid", ready.transform);
		ready.paneliOS = Obj("PaneliOS", ready.transform);
		ready.guideLine = Add<Image>("GuideLine", ready.panel.transform);
		ready.guideHand = Add<Image>("GuideHand", ready.panel.transform);
		// The CanvasRenderer is added before FadeInOut.
		ready.guideHand.gameObject.AddComponent<CanvasRenderer>();
		ready.guideHand.gameObject.AddComponent<FadeInOut>();
		ready.btnRace = Obj("Race", ready.transform);
		ready.textScore = Add<Text>("BestScore", ready.transform);
		ready.textTrack = Add<Text>("BestTrack", ready.transform);
		ready.textStar = Add<Text>("Star", ready.transform);
		ready.fxComingSoon = Obj("ComingSoon", ready.transform);
		ready.textChallengeClearCount = Add<Text>("ChallengeClearCount", ready.transform);
		ready.textChallengeMaxCount = Add<Text>("ChallengeMaxCount", ready.transform);
		ready.challengeNotice = Add<Image>("ChallengeNotice", ready.transform);
		ready.skinNotice = Add<Image>("SkinNotice", ready.transform);
		ready.textSkinUnlockCount = Add<Text>("SkinUnlockCount", ready.transform);
		ready.textSkinMaxCount = Add<Text>("SkinMaxCount", ready.transform);
		ready.textRaceLevel = Add<Text>("RaceLevel", ready.transform);
		ready.raceNotice = Obj("RaceNotice", ready.transform);
		// One array serves both platforms in the order Setting, Vibrate, NoAds, Restore, Ranking;
		// the next three lines pick parts by these indexes, so the order must stay.
		ready.settingIOS = ready.settingAndroid = new[] { Obj("Setting", ready.transform), Obj("Vibrate", ready.transform, typeof(Toggle)), Obj("NoAds", ready.transform, typeof(Button)), Obj("Restore", ready.transform, typeof(Button)), Obj("Ranking", ready.transform) };
		ready.vibrate = ready.settingIOS[1].GetComponent<Toggle>();
		// One button fills both no-ads fields.
		ready.btnNoAds = ready.btnNoAds_Android = ready.settingIOS[2].GetComponent<Button>();
		ready.btnRestore = ready.settingIOS[3].GetComponent<Button>();
		ready.gameObject.SetActive(false);

		var ingame = ui.ingame = Add<UIInGame>("InGame", t);
		ingame.textScore = Add<Text>("Score", ingame.transform);
		ingame.miss = Obj("Miss", ingame.transform, typeof(CanvasRenderer), typeof(FadeOut));
		ingame.result = Obj("Result", ingame.transform);
		ingame.textResultScore = Add<Text>("ResultScore", ingame.result.transform);
		// The tutorial belongs to the in-game screen's fields but hangs under the UI root, so
		// hiding the in-game screen does not hide it.
		ingame.tutorial = Add<UITutorial>("Tutorial", t);
		ingame.tutorial.panel = Add<Image>("Panel", ingame.tutorial.transform);
		ingame.tutorial.gameObject.SetActive(false);
		var radial = Add<ActionRadial>("Radial", ingame.transform);
		radial.image = radial.gameObject.AddComponent<Image>();
		ingame.gameObject.SetActive(false);

		ui.fade = Add<UIFade>("Fade", t);
		ui.fade.gameObject.SetActive(false);

		ui.challenge = Add<UIChallenge>("Challenge", t);
		ui.challenge.textClearCount = Add<Text>("ClearCount", ui.challenge.transform);
		// 30 entries, one for each key of GameLogic's challenge table.
		ui.challenge.entries = new Text[30];
		for (int i = 0; i < ui.challenge.entries.Length; i++)
		{
			ui.challenge.entries[i] = Add<Text>("Entry" + (i + 1), ui.challenge.transform);
		}
		ui.challenge.gameObject.SetActive(false);
		ui.challengeReady = Add<UIChallengeReady>("ChallengeReady", t);
		ui.challengeReady.textTitle = Add<Text>("Title", ui.challengeReady.transform);
		ui.challengeReady.textDesc = Add<Text>("Desc", ui.challengeReady.transform);
		ui.challengeReady.gameObject.SetActive(false);

		// The skin list gets SkinCount buttons, so it stays equal to the length of SkinManager's
		// table.
		ui.skin = List<UISkin, UISkinButton>("Skin", t, SkinCount, (b, id) => b.skinId = id);
		ui.road = List<UIRoad, UIRoadButton>("Road", t, 15, (b, id) => b.roadId = id);
		// Only tail buttons carry a Price text of their own.
		ui.tail = List<UITail, UITailButton>("Tail", t, 5, (b, id) =>
		{
			b.tailId = id;
			b.price = Add<Text>("Price", b.transform);
		});

		ui.buyHeartPopup = (UIBuyHeartPopup)Popup<UIBuyHeartPopup>("BuyHeartPopup", t);
		ui.ratePopup = Popup<MsgBox>("RatePopup", t);
		ui.noticePopup = Popup<MsgBox>("NoticePopup", t);
		// The three skin popups are built the same way and differ only in name.
		ui.skinAlarmPopup = SkinPopup("SkinAlarmPopup", t);
		ui.buySkinPopup = SkinPopup("BuySkinPopup", t);
		ui.skinPopup = SkinPopup("SkinPopup", t);
	}
}
