// The game's levels, built in code the way Unity's scenes held them: the objects, tags, layers, names, fields and
// prefabs that the scripts under src/ look up. Art and sound are blank placeholders. Level 0 loading, 1 main menu,
// 2 and 3 empty test levels, 4 the run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each builder runs when Engine loads its level index and builds that level's objects from
/// scratch. The run's prefabs and those of levels 0 and 1 are kept in static fields and made only
/// on the first load, so later loads reuse them.
/// </summary>
public static class Levels
{
	// The spawn manager's x: a module's contents are laid out to the right of it, from its root (the spawn point).
	public const float SpawnX = 20;
	/// <summary>
	/// Tappable marks enemy roots and their tagged parts, and Driver looks for it when aiming at
	/// objects. Ground goes on the floor and on each module's ground or water.
	/// </summary>
	public const int Tappable = 10, Ground = 11;

	/// <summary>
	/// Levels 2 and 3 share one builder and differ only in the name of their loader object.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterLevel(0, Loading);
		Engine.RegisterLevel(1, Menu);
		Engine.RegisterLevel(2, () => TestLevel("TestLevel"));
		Engine.RegisterLevel(3, () => TestLevel("EmptyLevel"));
		Engine.RegisterLevel(4, Run);
	}

	// ---- small shapes ----
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		// The parent is set without keeping the world position, and the position is then set
		// locally. So x, y and z are always relative to the parent, or are world coordinates for a
		// root.
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	static GameObject Off(GameObject go) { go.SetActive(false); return go; }
	/// <summary>
	/// The layer is set too, to 0 unless one is given, so tagging an object replaces any layer it
	/// had; callers that need Tappable pass it again.
	/// </summary>
	static GameObject Tagged(GameObject go, string tag, int layer = 0) { go.tag = tag; go.layer = layer; return go; }
	static GameObject Sprite(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = Make(name, parent, x, y, z);
		go.AddComponent<SpriteRenderer>();
		return go;
	}
	/// <summary>
	/// Colliders are triggers unless asked otherwise. The centre's z is always 0, and depth gives
	/// the box's z size.
	/// </summary>
	static BoxCollider Box(GameObject go, float w, float h, bool trigger = true, float cx = 0, float cy = 0, float depth = 1)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, depth);
		box.center = new Vector3(cx, cy, 0);
		box.isTrigger = trigger;
		return box;
	}
	static GameObject Label(string name, GameObject parent, string text = "", float x = 0, float y = 0)
	{
		GameObject go = Make(name, parent, x, y);
		go.AddComponent<UILabel>().text = text;
		return go;
	}
	static GameObject Text(string name, GameObject parent, string text, float x = 0, float y = 0)
	{
		GameObject go = Make(name, parent, x, y);
		go.AddComponent<TextMesh>().text = text;
		go.AddComponent<MeshRenderer>();
		return go;
	}
	/// <summary>
	/// Each tween is left disabled, so it does not play until a script enables it.
	/// </summary>
	static T Tween<T>(GameObject go, float duration = 0.5f) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.enabled = false;
		return tween;
	}
	/// <summary>
	/// The button sends the named function to the target when clicked; Driver.Press reaches it by
	/// sending OnClick to the button object.
	/// </summary>
	static GameObject Button(string name, GameObject parent, GameObject target, string function)
	{
		GameObject go = Make(name, parent);
		var message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		return go;
	}
	/// <summary>
	/// Clicking sets the target active or inactive according to state; the shop and pause panels
	/// are opened and closed this way.
	/// </summary>
	static GameObject Shows(string name, GameObject parent, GameObject target, bool state)
	{
		GameObject go = Make(name, parent);
		var activate = go.AddComponent<UIButtonActivate>();
		activate.target = target;
		activate.state = state;
		return go;
	}
	static void SoundToggle(GameObject parent)
	{
		// The sound button's message has a null target, unlike the other buttons made by Button.
		GameObject go = Button("Sound", parent, null, "ToggleSound");
		go.AddComponent<UIToggle>();
		go.AddComponent<SoundToggleCtrl>();
	}
	static AudioClip Clip(string name) { return new AudioClip(name, 0.5f); }
	/// <summary>
	/// Makes two numbered variants of one sound, such as footstep1 and footstep2.
	/// </summary>
	static AudioClip[] Clips(string name) { return new[] { Clip(name + "1"), Clip(name + "2") }; }
	static Camera MainCamera()
	{
		// With orthographicSize 7 the camera sees 14 units of height centred on y 5, which is
		// world y from -2 to 12.
		GameObject go = Tagged(Make("Main Camera", null, 0, 5, -10), "MainCamera");
		var cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 7;
		return cam;
	}
	// UI lives far above the world so that its few colliders never meet the game's.
	static GameObject UIRoot() { return Make("UI Root", null, 0, 1000); }
	static GameObject Prefab(GameObject go) { return Engine.Prefab(go); }

	// ---- level 0: loading ----
	static GameObject admobPrefab;

	static void Loading()
	{
		// LoadCtrl's scene 1 is the index registered above for the main menu.
		MainCamera();
		GameObject ui = UIRoot();
		GameObject bar = Make("ProgressBar", ui);
		bar.AddComponent<UIProgressBar>().value = 0;
		// The ad controller is made and registered as a prefab only on the first load of level 0;
		// later loads hand LoadCtrl the same prefab.
		if (admobPrefab == null)
		{
			admobPrefab = Tagged(Make("AdmobCtrl"), "AdmobCtrl");
			admobPrefab.AddComponent<AdmobCtrl>();
			Prefab(admobPrefab);
		}
		var load = Make("LoadCtrl").AddComponent<LoadCtrl>();
		load.scene = 1;
		load.progressBar = bar;
		load.bartyImg = Sprite("BartyImg", ui);
		load.admobCtrl = admobPrefab;
		// The three backgrounds start inactive, and Driver's report lists whichever of them is
		// active.
		load.backgroundImg = Enumerable.Range(1, 3).Select(i => Off(Sprite("Background" + i, ui))).ToArray();
		GameObject music = Make("LoadingMusic");
		music.AddComponent<AudioSource>().clip = Clip("theme");
		music.AddComponent<loadingDoNotDe>();
	}

	// ---- level 1: main menu ----
	static GameObject[] preloadPrefabs;

	static void Menu()
	{
		MainCamera();
		GameObject ui = UIRoot();
		// This Animator is the one whose MoveIn flag Driver reads by the path "UI Root/MainMenu",
		// so both names must stay as they are.
		GameObject mainMenu = Make("MainMenu", ui);
		mainMenu.AddComponent<Animator>();
		GameObject fade = Make("FadeOut", ui);
		fade.AddComponent<UISprite>();
		Tween<TweenAlpha>(fade).to = 0;
		GameObject blocker = Make("Blocker", ui);
		blocker.AddComponent<UISprite>();
		// The three preload prefabs are made on the first menu load only and are shared by every
		// later Preloading.
		if (preloadPrefabs == null) preloadPrefabs = new[] { "Jungle", "Barty", "Pirate" }.Select(n => Prefab(Sprite("Preload" + n))).ToArray();
		var preload = Make("Preloading").AddComponent<Preloading>();
		preload.preloadObj = preloadPrefabs;
		preload.blocker = blocker;
		preload.fadeOut = fade;
		preload.mainMenu = mainMenu;

		var menu = Make("MainMenuCtrl").AddComponent<MainMenuCtrl>();
		menu.tutLabel = Label("TutorialLabel", mainMenu);
		Button("Play", mainMenu, menu.gameObject, "LoadPlay");
		Button("Tutorial", mainMenu, menu.gameObject, "TutorialToggle");
		SoundToggle(mainMenu);

		GameObject loader = Make("TestLoader");
		loader.AddComponent<test>();
		// Three buttons on the UI root, each named after the function it sends to the test loader.
		foreach (string f in new[] { "LoadMenu", "LoadTest", "LoadEmpty" }) Button(f, ui, loader, f);

		// A clickable test object at world (4, 3), with a solid 2 by 2 box rather than a trigger.
		GameObject click = Sprite("TestClick", null, 4, 3);
		Box(click, 2, 2, false);
		click.AddComponent<TestClick>().namet = "TestClick";
		GameObject title = Make("TitleText");
		title.AddComponent<GUIText>().fontSize = 60;
		title.AddComponent<TextSizeCtrl>();
		GameObject logo = Make("Logo");
		logo.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 400, 200);
		logo.AddComponent<TextureSizeCtrl>();
	}

	// ---- levels 2 and 3: empty test levels ----
	static void TestLevel(string name)
	{
		MainCamera();
		GameObject loader = Make(name);
		loader.AddComponent<test>();
		Button("Menu", UIRoot(), loader, "LoadMenu");
	}

	// ---- level 4: the run ----
	static Dictionary<string, GameObject> kit;   // the run's prefabs, made once
	static GameObject[] modules, randomRiver, randomEnemy;

	static void Run()
	{
		// The run's prefabs are built on the first run and kept, so each later run only builds the
		// scene around them.
		if (kit == null) MakeRunPrefabs();
		Camera cam = MainCamera();
		var mouse = cam.gameObject.AddComponent<MouseCtrl>();
		mouse.swipeTrail = kit["trail"];
		cam.gameObject.AddComponent<SwipeJSCtrl>().swipeTrail = kit["trail"];

		GameObject googlePlay = Make("googlePlayCtrl"), notification = Make("notificationCtrl"), gameCenter = Make("gameCenter");
		foreach (GameObject s in new[] { googlePlay, notification, gameCenter }) s.AddComponent<GooglePlayCtrl>();
		GameObject iap = Make("googleIAPCtrl");
		iap.AddComponent<GoogleIAPCtrl>().prices = new[] { "0.99", "1.99", "4.99", "9.99", "$", "1.99", "2.99" };

		// The floor is 90 wide and 1 high, centred at y -0.5, so its top is at y 0 and its ends at
		// x -45 and 45. Limit and FinalLimit are tall triggers at x 13 and -250.
		Box(Tagged(Make("Floor", null, 0, -0.5f), "floor", Ground), 90, 1, false, depth: 4);
		Box(Tagged(Make("Limit", null, 13, 5), "limit"), 0.5f, 30, depth: 30);
		Box(Tagged(Make("FinalLimit", null, -250, 5), "finalLimit"), 0.5f, 30, depth: 30);

		// Barty: the root moves in, the body rests on the floor, the pig is the player.
		GameObject barty = Make("Barty", null, -6, 0);
		// Barty's root starts at x -6, the position Driver's report gives for him.
		var moveIn = barty.AddComponent<InitMoveIn>();
		barty.AddComponent<Animator>();
		barty.AddComponent<AudioSource>();
		var steps = barty.AddComponent<BartyFootStepCtrl>();
		steps.footstepSFX = Clips("footstep");
		steps.enabled = false;
		Off(Text("HelpText", barty, "Help Barty escape!", 0, 3));
		// The body's 1.5-high box, centred 0.76 above the root, spans y 0.01 to 1.51 and so rests
		// just above the floor's top at y 0.
		GameObject body = Tagged(Make("playerCollider", barty, 0, 0.76f), "playerCollider");
		Box(body, 3, 1.5f, false);
		body.AddComponent<Rigidbody>().mass = 2;   // mushrooms and crocs throw him a few metres up, not off the screen
		body.AddComponent<ShadowCtrl>();
		Sprite("RunSmoke", body, 1, -0.5f);
		// Driver finds the shadow through the player's parent, which is this body, so it must stay
		// a child of playerCollider.
		Sprite("shadow", body, 0, -0.8f);
		// Driver's report reaches this object through the Player tag. The blood effect below must
		// stay its direct child under that exact name for the low-stamina flag to work.
		GameObject pig = Tagged(Make("Piggy_FaceFX@runChase", body, 0, 0.05f), "Player");
		Box(pig, 1.2f, 1.2f, false);
		pig.AddComponent<Animator>();
		pig.AddComponent<AudioSource>().clip = Clip("oink");
		var bc = pig.AddComponent<BartyCtrl>();
		var powers = pig.AddComponent<BartyPowerUpCtrl>();
		GameObject powerImgs = Make("PowerUpImgGrp", pig, 0, 1.5f);
		foreach (string n in new[] { "Shield", "Bubble", "HeadRam", "CoinMagnet" }) Off(Sprite(n, powerImgs));
		Make("LowHealthSFX", pig).AddComponent<AudioSource>().clip = Clip("panting");
		Off(Sprite("CFXM2_BloodHeavy", pig));
		Make("Body", pig).AddComponent<SkinnedMeshRenderer>();
		Make("Head", pig).AddComponent<SkinnedMeshRenderer>();

		// The pirate behind him: the detect group is the body thrown fruit hits and mushrooms bounce.
		GameObject pirate = Tagged(Make("Pirate", null, -10.5f, 0), "Pirate");
		// The pirate stands 4.5 units behind Barty, at x -10.5.
		var pirateCtrl = pirate.AddComponent<PirateCtrl>();
		pirate.AddComponent<Animator>().AddEvent("attack", 0.5f, "SpawnFX");
		pirate.AddComponent<AudioSource>();
		GameObject detect = Tagged(Make("PirateDectectGrp", pirate, 0, 0.91f), "Pirate");
		Box(detect, 1.5f, 1.8f, false);   // lower than a fruit held in a monkey's hand
		detect.AddComponent<Rigidbody>();
		GameObject face = Make("Pirate_FaceFx", detect);
		face.AddComponent<Animator>().AddEvent("DrawSword", 0.3f, "ShowSword");
		face.AddComponent<AudioSource>();
		var sword = face.AddComponent<SwordCtrl>();
		sword.sabre = Off(Sprite("Sabre", face, 0.8f, 0.5f));
		sword.drawSwordSFX = Clip("drawSword");
		sword.swingSwordSFX = Clip("swingSword");
		pirateCtrl.fightFx = kit["fightFx"];
		pirateCtrl.piggy = pig;
		pirateCtrl.fightSFX = Clip("fight");
		pirateCtrl.rawrSFX = Clips("pirateRawr");
		pirateCtrl.fillerSFX = Clips("pirateFiller");
		pirateCtrl.angrySFX = Clips("pirateAngry");
		pirateCtrl.gameOverSFX = Clips("pirateGameOver");
		moveIn.pirate = pirate;
		moveIn.barty = pig;

		// UI
		GameObject ui = UIRoot();
		ui.AddComponent<AudioSource>().clip = Clip("click");
		ui.AddComponent<RealPirateCtrl>();
		// The game controller is found by its tag, and its fields are filled with the UI objects
		// made below.
		GameObject game = Tagged(Make("GameController"), "GameController");
		var gc = game.AddComponent<GameCtrl>();
		game.AddComponent<MovementCtrl>();
		gc.uiRoot = ui;
		gc.enemiesPool = Make("EnemiesPool");
		gc.DistanceTxt = Label("DistanceTxt", ui, "0 pts", -500, 300);
		gc.GoldTxt = Label("GoldTxt", ui, "0", 500, 300);
		foreach (GameObject score in new[] { gc.DistanceTxt, gc.GoldTxt })
		{
			Tween<TweenScale>(score, 0.2f).from = new Vector3(1.3f, 1.3f, 1);
			Label("Shadow", score).AddComponent<FollowParentText>();
		}
		// The combo label starts fully transparent, and Driver reports it only once its alpha
		// rises above 0.
		gc.comboLabel = Label("ComboLabel", ui, "", 0, 150);
		gc.comboLabel.GetComponent<UILabel>().alpha = 0;
		var comboMove = Tween<TweenPosition>(gc.comboLabel);
		comboMove.from = new Vector3(0, 100, 0);
		comboMove.to = new Vector3(0, 150, 0);
		Tween<TweenScale>(gc.comboLabel, 0.2f).from = new Vector3(1.5f, 1.5f, 1);
		Tween<TweenAlpha>(gc.comboLabel, 1).to = 0;
		gc.ready = Off(Label("Ready", ui, "READY?"));
		gc.go = Off(Label("Go", ui, "GO!"));
		gc.fadeout = Make("FadeOut", ui);
		// Both bars stand at the same spot, (-400, 320) under the UI root; one tracks stamina and
		// the other its delayed copy.
		GameObject staminaBar = Bar("StaminaBar", ui, pig), delayBar = Bar("StaminaDelayBar", ui, pig);
		staminaBar.AddComponent<StaminaBarCtrl>().player = pig;
		delayBar.AddComponent<StaminaBarDelayCtrl>().player = pig;
		// The UI root stands at y 1000, so this button's solid 60 by 60 box lies at world (600,
		// 1320).
		GameObject pauseButton = Make("Pause", ui, 600, 320);
		Box(pauseButton, 60, 60, false);
		GameObject pauseContainer = Off(Make("PauseContainer", ui));
		pauseButton.AddComponent<UIButtonActivate>().target = pauseContainer;
		GameObject shopContainer = Off(Make("ShopContainer", ui));
		Shows("OpenShop", ui, shopContainer, true);
		Button("GodMode", ui, pig, "GodMode");
		Button("Jump", ui, pig, "Jump");

		// Three life meter sprites, all starting inactive.
		bc.lifeMeter = Enumerable.Range(1, 3).Select(i => Off(Sprite("LifeMeter" + i, ui))).ToArray();
		bc.staminaBar = staminaBar;
		bc.staminaDelayBar = delayBar;
		bc.bloodFx = kit["bloodFx"];
		bc.fightEffects = kit["fightFx"];
		bc.pirate = pirate;
		bc.googlePlayCtrl = googlePlay;
		bc.pig = body;
		bc.reviveShieldSFX = Clip("reviveShield");
		bc.bartyRawr = Clips("bartyRawr");
		bc.takeDmg = Clips("takeDamage");
		powers.pirate = pirate;

		// Shop
		GameObject shopPanel = Make("Shop Panel", shopContainer);
		shopPanel.AddComponent<AudioSource>().clip = Clip("scroll");
		var shop = shopPanel.AddComponent<ShopCtrl>();
		shop.currentGoldLabel = Label("CurrentGold", shopPanel, "0 gold", 0, 250);
		shop.googleIAP = iap;
		var tip = Label("ShopTip", shopPanel, "", 0, -250).AddComponent<RandomShopText>();
		tip.randomText = new[] { "Upgrades act in your next run!", "Devil's fruit brings Barty back.", "Coins buy everything." };
		var arrow = Make("ArrowNext", shopPanel).AddComponent<ArrowNext>();
		var views = new GameObject[4];
		var grids = new GameObject[4];
		// Each of the four tabs is a clipped 400 by 300 scroll view holding a grid. Items are
		// spaced 400 apart along x, one view's width, and only the first tab's view stays active.
		for (int tab = 0; tab < 4; tab++)
		{
			views[tab] = Make("ScrollView" + (tab + 1), shopPanel);
			views[tab].AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 400, 300);
			views[tab].AddComponent<UIScrollView>();
			grids[tab] = Make("Grid", views[tab]);
			grids[tab].AddComponent<UICenterOnChild>();
			string[] items = ShopItems[tab];
			for (int i = 0; i < items.Length; i++) ShopItem(grids[tab], items[i], i * 400);
			if (tab > 0) Off(views[tab]);
		}
		// The first grid, the gold tab's items, is handed to the game controller.
		gc.setPrice = grids[0].transform;
		arrow.scollViews = views;
		arrow.centerOnChild = grids;
		// Only Invis1 starts active, matching the first tab being the one shown.
		arrow.invis = Enumerable.Range(1, 4).Select(i => i == 1 ? Make("Invis1", shopPanel) : Off(Make("Invis" + i, shopPanel))).ToArray();
		arrow.googleIAPCtrl = iap;
		arrow.notificationCtrl = notification;
		arrow.gameCenter = gameCenter;
		arrow.upgradeButton = Button("Buy", shopPanel, arrow.gameObject, "Buy");
		arrow.upgradedButton = Off(Label("Upgraded", shopPanel, "MAXED"));
		arrow.purchasedButton = Off(Label("Purchased", shopPanel, "PURCHASED"));
		string[] tabFunctions = { "firstButton", "SecondButton", "ThirdButton", "FourthButton" };
		// The tabs send firstButton, SecondButton, ThirdButton and FourthButton, with that casing,
		// to the ArrowNext object.
		GameObject[] tabs = Enumerable.Range(0, 4).Select(i => Button("Tab" + (i + 1), shopPanel, arrow.gameObject, tabFunctions[i])).ToArray();
		arrow.firstTab = tabs[0];
		arrow.fourthTab = tabs[3];
		Button("Next", shopPanel, arrow.gameObject, "Next");
		Button("Prev", shopPanel, arrow.gameObject, "Prev");
		// Driver's shop report finds Buy, Upgraded, Purchased and CurrentGold by these names
		// directly under the Shop Panel.
		Shows("CloseShop", shopPanel, shopContainer, false);

		// Pause menu
		GameObject pausePanel = Make("Pause Panel", pauseContainer);
		pausePanel.AddComponent<AudioSource>().clip = Clip("pause");
		pausePanel.AddComponent<DoNotDestroy>().googlePlayCtrl = googlePlay;
		// Driver reads this sprite's enabled flag by the path "PauseContainer/Pause Panel/Tutorial
		// off" and reports the tutorial as off while the sprite is enabled.
		Make("Tutorial off", pausePanel).AddComponent<UISprite>();
		Button("TutorialButton", pausePanel, pausePanel, "TutorialToggle");
		Shows("Resume", pausePanel, pauseContainer, false);
		SoundToggle(pausePanel);

		// Revive
		GameObject reviveContainer = Off(Make("ReviveContainer", ui));
		GameObject revivePanel = Make("Revive Panel", reviveContainer);
		var revive = revivePanel.AddComponent<reviveCtrl>();
		revive.notificationCtrl = notification;
		revive.gameCenter = gameCenter;
		revive.inventoryFruitLabel = Label("FruitCount", revivePanel);
		revive.reviveCostLabel = Label("ReviveCost", revivePanel);
		revive.barty = pig;
		revive.gameCtrl = game;
		revive.pauseButton = pauseButton;
		revive.devilsFruit = kit["devilsFruit"];
		Button("Revive", revivePanel, revivePanel, "RevivePressed");
		Button("GiveUp", revivePanel, revivePanel, "GiveUp");
		// The free revive button targets whichever active object is tagged AdmobCtrl when the run
		// is built. Its tween slides it between y -400 and -200.
		GameObject free = Button("FreeReviveButton", reviveContainer, GameObject.FindGameObjectWithTag("AdmobCtrl"), "ShowRewardVideo");
		var freeTween = Tween<TweenPosition>(free);
		freeTween.from = new Vector3(0, -400, 0);
		freeTween.to = new Vector3(0, -200, 0);

		// Tutorial: a low box well ahead of Barty meets the creatures on the ground (in time for the big mushroom's delay), a tall thin one over him the fruit in a
		// monkey's hand (so that a fruit thrown from there comes down on him).
		GameObject tut = Tagged(Make("Tutorial"), "tutorial");
		// The low box spans x -2 to 4 and y -1 to 1.9, starting 4 units ahead of Barty at -6. The
		// tall one spans x -5.5 to -5 and y 2 to 12.
		Box(tut, 4, 2.9f, true, 2, 0.45f, 4);
		Box(tut, 0.5f, 10, true, -5.25f, 7, 4);
		var td = tut.AddComponent<TutorialDetectCtrl>();
		GameObject banner = Make("TutBanner", ui, 340, -200);
		Tween<TweenPosition>(banner);
		td.newEnemyLabel = Off(Label("NewEnemyLabel", banner));
		td.enemyTypeLabel = Off(Label("EnemyTypeLabel", banner, "", 0, -60));
		foreach (GameObject l in new[] { td.newEnemyLabel, td.enemyTypeLabel }) Tween<TweenScale>(l, 0.3f).from = new Vector3(2, 2, 1);
		td.label = Off(Label("TutLabel", ui, "", 0, -300));
		Tween<TweenAlpha>(td.label, 0.3f).from = 0;
		td.oldPaper = Off(Make("OldPaper", ui, 0, -300));
		td.oldPaper.AddComponent<UISprite>();
		Tween<TweenPosition>(td.oldPaper, 0.3f).from = new Vector3(0, -500, 0);
		td.oldPaper.GetComponent<TweenPosition>().to = new Vector3(0, -300, 0);
		td.blackImg = Off(Make("BlackImg", ui));
		td.blackImg.AddComponent<UISprite>();
		GameObject dim = Make("Dim", td.blackImg);
		dim.AddComponent<UISprite>();
		var dimTween = Tween<TweenAlpha>(dim, 0.3f);
		dimTween.from = 0;
		dimTween.to = 0.6f;
		// The tutorial's pointers come from the shared prefabs, and the one camera serves both as
		// input controller and main camera.
		td.finger = kit["finger"];
		td.tutArrow = kit["tutArrow"];
		td.curveArrow = kit["curveArrow"];
		td.redCross = kit["redCross"];
		td.pauseButton = pauseButton;
		td.inputCtrl = cam;
		td.mainCamera = cam;
		td.barty = pig;

		// The world: the spawn manager at the right, the looping forest, the sea shown over rivers.
		var spawn = Make("SpawnManager", null, SpawnX, 5).AddComponent<SpawnManagerCtrl>();
		Box(spawn.gameObject, 0.5f, 30, depth: 30);
		spawn.modules = modules;
		spawn.randomRiver = randomRiver;
		spawn.randomEnemy = randomEnemy;
		spawn.island = kit["island"];
		spawn.cliffs = kit["cliffs"];
		spawn.sea = Off(Sprite("Sea", null, 0, -0.5f, 5));
		Forest();
	}

	static GameObject Bar(string name, GameObject ui, GameObject player)
	{
		GameObject bar = Make(name, ui, -400, 320);
		bar.AddComponent<UIProgressBar>();
		GameObject fg = Make("Foreground", bar);
		// The bar's foreground starts salmon-coloured, and its disabled tween goes from red to
		// white.
		fg.AddComponent<UISprite>().color = new Color32(255, 125, 109, 255);
		var blink = Tween<TweenColor>(fg);
		blink.from = Color.red;
		blink.to = Color.white;
		return bar;
	}

	// Items: "Container|itemType|levelName|title|description|cost", per tab (tab 1 gold, tab 4 devil's fruit first).
	static readonly string[][] ShopItems =
	{
		new[] { "GoldPackContainer|moneyItem|goldPack|GOLD PACK|1,000 gold|0", "GoldBagContainer|moneyItem|goldBag|GOLD BAG|3,000 gold|0",
			"GoldChestContainer|moneyItem|goldChest|GOLD CHEST|8,000 gold|0", "GoldMountainContainer|moneyItem|goldMountain|GOLD MOUNTAIN|20,000 gold|0",
			"NoAdsContainer|moneyItem|noAds|NO ADS|No more ads|0", "CoinDblContainer|moneyItem|coinDbler|COIN DOUBLER|Every coin counts twice|0" },
		new[] { "HealthContainer|health|healthLvl|HEALTH|Fruits and hits count x|600", "LunchBoxContainer|lunchBox|lunchBoxLvl|LUNCH BOX|Stamina drains slower|320" },
		new[] { "ShieldDurContainer|powerDuration|shieldDurLvl|SHIELD|Shield lasts +|280", "MagnetDurContainer|powerDuration|magnetDurLvl|COIN MAGNET|Magnet lasts +|280",
			"RamDurContainer|powerDuration|ramDurLvl|HEAD RAM|Head ram lasts +|280", "ShieldRateContainer|powerRate|shieldRateLvl|SHIELD RATE|Shields come +|280",
			"MagnetRateContainer|powerRate|magnetRateLvl|MAGNET RATE|Magnets come +|280", "RamRateContainer|powerRate|ramRateLvl|HEAD RAM RATE|Head rams come +|280" },
		new[] { "DevilsFruitContainer|devilFruits|devilFruits|DEVIL'S FRUIT|5 fruits to revive Barty|500",
			"BouncyBananaContainer|bouncyBanana|bouncyBananaLvl|BOUNCY BANANA|Fruits bounce once|1500",
			"MagicFingerContainer|magicFinger|magicFingerLvl|MAGIC FINGER|Swipe over coins to collect them|2000" },
	};

	static void ShopItem(GameObject grid, string spec, float x)
	{
		// A spec must have six fields split on '|', or the indexing throws. The cost is parsed
		// with the invariant culture, so "1500" reads the same on any machine.
		string[] f = spec.Split('|');
		GameObject go = Make(f[0], grid, x);
		var item = go.AddComponent<ShopItemsCtrl>();
		item.itemType = f[1];
		item.levelName = f[2];
		item.title = f[3];
		item.description = f[4];
		item.cost = float.Parse(f[5], CultureInfo.InvariantCulture);
		// The item's three labels start empty; Driver's shop report reads them from the item
		// nearest the view's centre.
		foreach (string n in new[] { "Title", "Description", "Cost" }) Label(n, go);
	}

	// Looping scenery under a "forest" root: elements loop until the spawn manager stops them, then are destroyed.
	static void Forest()
	{
		// The forest root sits at z 3, and Driver reads the sign post's text by the path
		// "Forest/SignPost/Text".
		GameObject forest = Tagged(Make("Forest", null, 0, 0, 3), "forest");
		// Three bushes 20 apart, at x -15, 5 and 25, each looping.
		foreach (float x in new[] { -15f, 5f, 25f }) Loop(Sprite("Bush", forest, x, 1));
		GameObject sign = Loop(Make("SignPost", forest, 40, 1, -3));
		Box(sign, 0.5f, 2);
		sign.AddComponent<SignPostCtrl>();
		Text("Text", sign, "0m", 0, 1).AddComponent<TextSortingOrder>();
		GameObject fx = Loop(Make("Fireflies", forest, 10, 4));
		fx.AddComponent<EnvFX_Ctrl>();
		for (int i = 0; i < 3; i++) Sprite("Firefly", fx, i, 0);
		// The trees and the rock are children of the forest but do not go through Loop, unlike the
		// bushes, sign post, fireflies and stone step.
		Loop(Sprite("StoneStep", forest, 15, 0.1f)).AddComponent<StoneStepCtrl>();
		foreach (float x in new[] { 8f, 18f }) Sprite("Tree", forest, x, 3).AddComponent<treesCtrl>();
		GameObject rock = Sprite("Rock", forest, 90, 0.4f, -3);
		Box(rock, 0.8f, 0.8f);
		rock.AddComponent<RockCtrl>();
	}

	static GameObject Loop(GameObject go)
	{
		// Looped elements share one tag and come back at x 30 through their mover's newPosX.
		go.tag = "foregroundElements";
		go.AddComponent<Barty2DEnvMove_Ctrl>().newPosX = 30;
		return go;
	}

	// ---- the run's prefabs ----
	static GameObject Fx(string name, float life = 1)
	{
		// Each effect gets a DelayDie with a duration of life, one by default.
		GameObject go = Sprite(name);
		go.AddComponent<DelayDie>().duration = life;
		return Prefab(go);
	}

	static void MakeRunPrefabs()
	{
		// The order matters: the effects, texts and devil's fruit must be in kit before the
		// enemies are built, because their builders read kit["ptText"] and the other effects.
		kit = new Dictionary<string, GameObject>();
		foreach (string n in new[] { "bloodFx", "fightFx", "heartFx", "juiceFx", "poisonFx", "sparkFx", "dustFx", "soulFx", "splashFx", "explosionFx", "magicPoof", "eatenFx", "leavesFx" })
			kit[n] = Fx(n);
		GameObject trail = Make("SwipeTrail");
		trail.AddComponent<TrailRenderer>();
		trail.AddComponent<TrailSortingLayer>();
		kit["trail"] = Prefab(trail);
		GameObject finger = Sprite("Finger");
		finger.AddComponent<LineRenderer>();
		finger.AddComponent<handIconCtrl>();
		kit["finger"] = Prefab(finger);
		foreach (string n in new[] { "tutArrow", "curveArrow", "redCross" }) kit[n] = Prefab(Sprite(n));

		GameObject pt = Text("PointsText", null, "+0");
		pt.AddComponent<Barty2DEnvMove_Ctrl>();
		pt.AddComponent<PointsCtrl>();
		pt.AddComponent<DelayDie>().duration = 1.5f;
		Text("PointsShadow", pt, "", 0.05f, -0.05f).AddComponent<PointsShadowCtrl>();
		kit["ptText"] = Prefab(pt);
		GameObject z = Text("ZText", null, "Z");
		z.AddComponent<DelayDie>().duration = 1;
		kit["zText"] = Prefab(z);
		GameObject exclaim = Text("Exclaim", null, "!");
		Tween<TweenScale>(exclaim, 0.3f).from = new Vector3(1.5f, 1.5f, 1);
		kit["exclaim"] = Prefab(exclaim);

		GameObject fruit = Sprite("DevilsFruit");
		fruit.AddComponent<Rigidbody>();
		Box(fruit, 0.6f, 0.6f, false);
		var dfc = fruit.AddComponent<DevilsFruitControl>();
		dfc.explosion = kit["explosionFx"];
		dfc.eatenFX = kit["eatenFx"];
		dfc.magicPoof = kit["magicPoof"];
		dfc.collectSFX = Clip("collect");
		kit["devilsFruit"] = Prefab(fruit);

		var enemies = new Dictionary<string, GameObject>
		{
			["monkey"] = Monkey(false), ["poisonMonkey"] = Monkey(true), ["axe"] = Axe(), ["native"] = Native(), ["spike"] = Spike(),
			["elephant"] = Elephant(), ["mushroom"] = Mushroom(false), ["bigMushroom"] = Mushroom(true), ["croc"] = Croc(false),
			["awakeCroc"] = Croc(true), ["coins"] = Coins(),
		};
		GameObject[] powerUps = { PowerUp("Shield"), PowerUp("HeadRam"), PowerUp("CoinMagnet") };
		// Every module, random module, cliff and island is built by Module with the same enemies
		// and power-ups. CliffFront and Island are kept in kit rather than in the module lists.
		Func<string, GameObject> module = spec => Module(spec, enemies, powerUps);
		modules = ModuleSpecs.Select(module).ToArray();
		// Two river variants, with a sleeping or an awake croc at x 15, and three enemy mixes are
		// handed to the spawn manager as its random lists.
		randomRiver = new[] { "RandomRiverA 40 RandomRiver ~ croc@15", "RandomRiverB 40 RandomRiver ~ awakeCroc@15" }.Select(module).ToArray();
		randomEnemy = new[] { "RandomA 50 RandomEnemy monkey|poisonMonkey@8 axe|native|spike@24 coins@38",
			"RandomB 50 RandomEnemy mushroom|elephant@10 coins@26 monkey@40", "RandomC 50 RandomEnemy spike|axe@8 native|monkey@22 bigMushroom@34" }
			.Select(module).ToArray();
		kit["cliffs"] = module("CliffFront 40 CliffFront");
		kit["island"] = module("Island 20 Island");
	}

	// A module: "Name length nextModuleName [~ for water] [enemy|enemy@x ...]"; next "-" makes a connector (instantiated,
	// gone 3 s after Barty meets its start) instead of a pooled module with an EnemyModSpawner trigger at its right end.
	static readonly string[] ModuleSpecs =
	{
		"Start 40 TutMonkey", "Monkey 40 TutCoin monkey@15", "Coins 40 TutAxe coins@12", "Axe 40 ForestEnd axe@15",
		"River 40 TutSpike ~", "Connector 30 -", "Native 40 TutMushroom native@15", "Spike 40 TutCombined01 spike@15",
		"Combined01 50 TutNative monkey@8 spike@24 coins@36", "River2 40 TutSlpingCroc ~", "SleepingCroc 40 TutCombined02 ~ croc@15",
		"Combined02 50 TutPoisonMonkey native@8 axe@24 coins@36", "PoisonMonkey 40 TutCombined03 poisonMonkey@15", "River3 40 TutAwakeCroc ~",
		"AwakeCroc 40 TutBigMushroom ~ awakeCroc@15", "BigMushroom 50 TutElephant bigMushroom@10", "Mushroom 40 ForestEnd mushroom@15",
		"Elephant 40 RandomEnemy elephant@15", "Plain 40 RandomEnemy coins@15",
		"Hard1 50 MonkeyNormal monkey@8 axe@24 spike@40", "Hard2 50 MonkeyNormal poisonMonkey@8 native@24 coins@40",
		"Hard3 50 MonkeyNormal monkey@8 spike@24 axe@40", "Hard4 50 MonkeyNormal monkey|poisonMonkey@8 axe|native@24 mushroom@40",
		"Monkeys1 50 AxeShield monkey@8 monkey@24 coins@38", "Monkeys2 50 AxeShield monkey@8 poisonMonkey@24 coins@38",
		"Monkeys3 50 AxeShield poisonMonkey@8 monkey@24 coins@38", "AxeNative1 50 MushroomAS axe@8 native@24 coins@38",
		"AxeNative2 50 MushroomAS native@8 axe@24 coins@38", "AxeNative3 50 MushroomAS axe@8 axe|native@24 spike@38",
		"CliffEndConnector 30 -", "CliffMid 40 CliffMid", "CliffEnd 40 CliffEnd",
	};

	static GameObject Module(string spec, Dictionary<string, GameObject> enemies, GameObject[] powerUps)
	{
		// Fields are split on spaces, with extra spaces ignored. For "Monkey 40 TutCoin monkey@15"
		// the ground is centred at 20 + 20 = 40 and spans 20 to 60. The EnemyModSpawner then sits
		// at 60, the enemy spawner at 35 and the power-up spawner at 54.
		string[] w = spec.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string name = w[0], next = w[2];
		float length = float.Parse(w[1], CultureInfo.InvariantCulture);
		// "~" is looked for among all the words, so it may stand anywhere after the next module's
		// name. A water module gets a Water ground at y -0.45 with a trigger box, and no
		// power-ups.
		bool water = w.Contains("~"), island = name == "Island", connector = next == "-";
		float z = island ? 10 : 0;   // the island stands in the background
		GameObject root = Make(name);
		root.AddComponent<Barty2DEnvMove_Ctrl>().outOfScreenX = -10000;   // despawned by its trigger, not by distance
		GameObject ground = Tagged(Make(water ? "Water" : "Ground", root, SpawnX + length / 2, water ? -0.45f : -0.5f, z), water ? "water" : "ground", Ground);
		Box(ground, length, 1, water, depth: 4);
		if (connector)
		{
			GameObject start = Make("ConnectorStart", root, SpawnX, 1);
			Box(start, 0.5f, 2);
			start.AddComponent<DespawnConnector>();
		}
		else
		{
			GameObject end = Tagged(Make("EnemyModSpawner", root, SpawnX + length, 1, z), "EnemyModSpawner");
			Box(end, 0.5f, 2);
			end.AddComponent<DestroyCreateCtrl>().moduleName = next;
		}
		// Only words containing '@' become spawners, and "a|b@x" gives one spawner at SpawnX + x
		// holding both prefabs. An enemy name that is not in the dictionary throws.
		foreach (string spot in w.Skip(3).Where(s => s.Contains('@')))
		{
			string[] at = spot.Split('@');
			Make("Spawner", root, SpawnX + float.Parse(at[1], CultureInfo.InvariantCulture), 3).AddComponent<Spawner>().modules =
				at[0].Split('|').Select(e => enemies[e]).ToArray();
		}
		// Power-ups are placed only on plain ground modules, 6 units before the module's end and 3
		// up, with an offset of 2.5.
		if (!water && !island && !connector)
		{
			var power = Make("SpawnPowerUps", root, SpawnX + length - 6, 3).AddComponent<SpawnPowerUps>();
			power.modules = powerUps;
			power.offsetY = 2.5f;
		}
		if (island) root.AddComponent<SphereOverlapCtrl>();
		return Prefab(root);
	}

	// An enemy's root: moves with the ground, pooled in "Enemies".
	static GameObject Enemy(string name)
	{
		GameObject root = Make(name);
		// The root is on Tappable, so Driver's aiming and its report both see it.
		root.layer = Tappable;
		root.AddComponent<Barty2DEnvMove_Ctrl>();
		return root;
	}
	static GameObject Part(string name, GameObject root, float x = 0, float y = 0, string tag = "Untagged")
	{
		// Parts given a tag go on Tappable, while untagged ones stay on layer 0.
		return Tagged(Sprite(name, root, x, y), tag, tag == "Untagged" ? 0 : Tappable);
	}

	// The monkey holds its fruit up in its hand ("FruitSwipeDetectBig", above Barty's height); the escape trigger hangs
	// from the hand, so a monkey that has thrown its fruit no longer runs from Barty. The root is what a swipe hits.
	static GameObject Monkey(bool poison)
	{
		string fruitTag = poison ? "poisonFruits" : "fruits";
		// The root is tagged "poisonFruits" for the poison monkey and "monkey" otherwise. Tappable
		// is passed again to keep the layer that Enemy set.
		GameObject root = Tagged(Enemy(poison ? "PoisonMonkey" : "Monkey"), poison ? "poisonFruits" : "monkey", Tappable);
		Box(root, 2.2f, 3, true, -0.3f, 1.5f, 3);
		GameObject monkey = Sprite("monkey", root);
		monkey.AddComponent<Animator>();
		Off(Sprite("CFXM2_runDust", monkey, 0.5f, 0.2f));
		GameObject hand = Sprite("FruitSwipeDetectBig", monkey, -0.6f, 2.2f);
		Box(hand, 0.5f, 0.2f, false, 0, -0.35f, 0.5f);   // the palm the fruit rests on until it is thrown
		GameObject escape = Make("EscapeTrigger", hand, 0, -1.1f);
		Box(escape, 0.4f, 2.2f);
		var esc = escape.AddComponent<MonkeyEscapeCtrl>();
		esc.isPoisonFruit = poison;
		esc.escapeSFX = Clips("monkeyEscape");
		Off(Sprite("FruitSprite (FruitSwipeDetectBig)", Make("SwipeFruits", monkey), -0.6f, 2.2f));
		// The fruit itself is a child of the root, a sibling of the monkey sprite, placed at the
		// hand's spot with a Rigidbody and its effect prefabs.
		GameObject fruit = Tagged(Make("fruits", root, -0.6f, 2.2f), fruitTag);
		Box(fruit, 0.5f, 0.5f, false, depth: 0.5f);
		fruit.AddComponent<Rigidbody>();
		var fc = fruit.AddComponent<fruitsCtrl>();
		fc.ptText = kit["ptText"];
		fc.offset = new Vector3(0, 1, 0);
		fc.effects = kit["sparkFx"];
		fc.effects2 = kit["juiceFx"];
		fc.heartEffect = kit["heartFx"];
		// One poison effect prefab serves as all three poison effects.
		fc.poisonFXLocal = fc.poisonFXWorld = fc.poisonFXExplode = kit["poisonFx"];
		fc.fruitJuice = kit["juiceFx"];
		fc.flySFX = Clip("fruitFly");
		fc.dropSFX = Clip("fruitDrop");
		fc.bounceSFX = Clip("fruitBounce");
		fc.collectSFX = Clip("fruitCollect");
		Sprite("bananaBunch", fruit).AddComponent<BananaLayerOrderCtrl>();
		return Prefab(root);
	}

	static GameObject Axe()
	{
		GameObject root = Enemy("Axe");
		GameObject axe = Part("PirateAxe", root, 0, 0, "pirateAxe");
		Box(axe, 1.2f, 2.2f, true, 0, 1.1f, 3);
		axe.AddComponent<Animator>().AddEvent("attack", 0.6f, "StopAttack");
		var swipe = axe.AddComponent<PirateAxeSwipeCtrl>();
		swipe.ptText = kit["ptText"];
		swipe.pantsSFX = Clip("pants");
		// The attack zone stands 0.8 to the left of the axe, the side Barty is on.
		GameObject zone = Make("AttackZone", root, -0.8f);
		Box(zone, 0.6f, 2, true, 0, 1);
		var hit = zone.AddComponent<PirateAxeCollideCtrl>();
		hit.ptText = kit["ptText"];
		hit.atkSFX = Clip("axeAttack");
		return Prefab(root);
	}

	static GameObject Native()
	{
		GameObject root = Enemy("Native");
		GameObject native = Part("NativeBody", root);
		native.AddComponent<Animator>();
		Box(native, 0.5f, 2, true, -0.6f, 1);
		var bash = native.AddComponent<NativeCollideCtrl>();
		bash.ptText = kit["ptText"];
		bash.bashSFX = Clip("bash");
		GameObject detect = Tagged(Make("NativeSwipeDetect", root), "native", Tappable);
		Box(detect, 1.4f, 2.4f, true, 0, 1.2f, 3);
		var swipe = detect.AddComponent<NativeSwipeCtrl>();
		swipe.ptText = kit["ptText"];
		swipe.flySFX = Clip("shieldFly");
		// The shield starts with its renderer off, kinematic and without gravity.
		GameObject shield = Sprite("Native_Shield", root, -0.5f, 1);
		shield.GetComponent<SpriteRenderer>().enabled = false;
		var rb = shield.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
		return Prefab(root);
	}

	static GameObject Spike()
	{
		GameObject root = Enemy("Spikes");
		GameObject spike = Part("Spike", root, 0, 0, "spike");
		Box(spike, 1.2f, 1.2f, true, 0, 0.6f, 3);
		spike.AddComponent<Animator>();
		var sc = spike.AddComponent<SpikeCtrl>();
		sc.ptText = kit["ptText"];
		sc.effects = kit["dustFx"];
		sc.breakSFX = Clip("spikeBreak");
		Sprite("StoneSteps01", spike, 0, 0.5f);
		GameObject dmg = Make("SpikeDamage", root);
		Box(dmg, 0.4f, 1, true, -0.4f, 0.5f);
		var sd = dmg.AddComponent<SpikeDmgCtrl>();
		sd.ptText = kit["ptText"];
		sd.dmgSFX = Clip("spikeHurt");
		return Prefab(root);
	}

	static GameObject Elephant()
	{
		GameObject root = Enemy("Elephant");
		GameObject body = Part("ElephantBody", root, 0, 0, "elephant");
		Box(body, 3, 3, true, 0, 1.5f, 3);
		body.AddComponent<Animator>();
		var ec = body.AddComponent<ElephantCtrl>();
		ec.ptText = kit["ptText"];
		ec.dustParticle = kit["dustFx"];
		ec.effects = kit["sparkFx"];
		ec.soulFX = kit["soulFx"];
		ec.kickSFX = Clip("kick");
		ec.jumpSFX = Clip("elephantJump");
		ec.faintSFX = Clip("faint");
		// Two disabled solid boxes 3.1 up, at x -1 and 1 on the body, are what the comment calls
		// the bridge.
		foreach (float x in new[] { -1f, 1f }) Box(Make("Cube", body, x, 3.1f), 2, 0.2f, false).enabled = false;   // the bridge
		return Prefab(root);
	}

	// Mushroom, or the big mushroom trap: a lower bounce unless charged, with a sharp edge behind it to jump over.
	static GameObject Mushroom(bool big)
	{
		GameObject root = Enemy(big ? "BigMushroom" : "Mushroom");
		GameObject cap = Part(big ? "BigMushroomCap" : "MushroomCap", root, 0, 0, big ? "BigMushroom" : "mushroom");
		Box(cap, big ? 2.5f : 1.2f, big ? 1.5f : 1.2f, true, 0, big ? 0.75f : 0.6f, 3);
		cap.AddComponent<Animator>();
		var mc = cap.AddComponent<mushroomCtrl>();
		mc.ptText = kit["ptText"];
		mc.offset = new Vector3(0, 1.5f, 0);
		mc.leavesParticle = kit["leavesFx"];
		mc.effects = kit["leavesFx"];
		mc.loadSFX = Clip("mushroomLoad");
		mc.releaseSFX = Clip("mushroomRelease");
		if (big)
		{
			// Only the big mushroom gets a force of 150 and a sharp edge 9 units to its right.
			mc.force = 150;
			GameObject edge = Sprite("SharpEdge", root, 9);
			Box(edge, 2, 1, true, 0, 0.5f);
			edge.AddComponent<SharpEdgeCtrl>();
		}
		return Prefab(root);
	}

	static GameObject Croc(bool awake)
	{
		GameObject root = Enemy(awake ? "AwakeCroc" : "Croc");
		GameObject croc = Part("CrocBody", root, 0, 0, awake ? "crocAwake" : "croc");
		Box(croc, 2.5f, 0.8f, true, 0, 0.3f, 3);
		croc.AddComponent<Animator>();
		GameObject trigger = Make("crocJumpTrigger", croc);
		Box(trigger, 1.5f, 2, true, 0, 1);
		var ct = trigger.AddComponent<CrocTriggerCtrl>();
		ct.ptText = kit["ptText"];
		ct.zText = kit["zText"];
		ct.exclaim = kit["exclaim"];
		ct.splash = kit["splashFx"];
		ct.offset = new Vector3(0, 1, 0);
		ct.awakenSFX = Clip("crocAwaken");
		ct.eatSFX = Clip("crocEat");
		ct.bashSFX = Clip("crocBash");
		GameObject stone = Sprite("StoneStep", croc, 0, 0.1f);
		Box(stone, 1, 0.4f, true, 0, 0.1f);
		stone.AddComponent<StoneStepCtrl>();
		return Prefab(root);
	}

	static GameObject Coins()
	{
		// The coins root is tagged noLoop and holds five coins one unit apart, from x 0 to 4, 0.8
		// up.
		GameObject root = Tagged(Enemy("Coins"), "noLoop", Tappable);
		for (int i = 0; i < 5; i++)
		{
			GameObject coin = Part("Coin", root, i, 0.8f, "coin");
			Box(coin, 0.6f, 0.6f, true, depth: 3);
			coin.AddComponent<CoinCtrl>();
		}
		return Prefab(root);
	}

	static GameObject PowerUp(string name)
	{
		// The tag is the power-up's name, and DespawnOutOfScreen gets a despawnPos of 24.
		GameObject root = Tagged(Enemy(name), name, Tappable);
		root.AddComponent<SpriteRenderer>();
		Box(root, 1, 1, true, depth: 3);
		root.AddComponent<DespawnOutOfScreen>().despawnPos = 24;
		AudioClip sfx = Clip("power" + name);
		// Any name other than Shield or HeadRam gets the coin magnet component.
		if (name == "Shield") root.AddComponent<PowerShieldCtrl>().powerSFX = sfx;
		else if (name == "HeadRam") root.AddComponent<PowerHeadRamCtrl>().powerSFX = sfx;
		else root.AddComponent<PowerCoinMagnetCtrl>().powerSFX = sfx;
		return Prefab(root);
	}
}
