/*
 * Drives the game through the Play host from the loading screen into the menu, settings, shop and
 * revive panel. After each step it checks label text, PlayerPrefs values, the printed log and the
 * engine's error count. Helpers read UILabel text by object name, write the prefs an earlier run
 * would leave, and wait for a coin or the revive panel, so each test is a list of presses and
 * asserts. Each Fact builds its own Play, whose constructor resets the engine and loads level 0.
 * The assembly turns off parallel tests, so these runs never overlap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuShopTests
{
	/// <summary>
	/// Takes the first object of that name; if there is none, First throws, and the test fails
	/// there.
	/// </summary>
	static string Text(string name) { return Play.Named(name).First().GetComponent<UILabel>().text; }
	static bool Shown(string name) { return Play.Named(name).Any(); }
	/// <summary>
	/// Joins an item container's Title, Description and Cost child labels with " / ", so one assert
	/// checks a whole card, e.g. "GOLD PACK / 1,000 gold / $0.99".
	/// </summary>
	static string Item(string container)
	{
		Transform t = Play.Named(container).First().transform;
		return string.Join(" / ", new[] { "Title", "Description", "Cost" }.Select(n => t.Find(n).GetComponent<UILabel>().text));
	}
	static float Bar(Play p) { return p.Get("ProgressBar").GetComponent<UIProgressBar>().value; }

	// Prefs as the shop's first wake and earlier runs leave them.
	static Play Shopped(int gold = 0, int fruits = 5, int health = 1)
	{
		// The prefs are written after the constructor has loaded level 0, so they are already in
		// place when Run or Menu later moves on to the menu and the run.
		var p = new Play();
		PlayerPrefs.SetInt("itemLvlInit", 1);
		PlayerPrefs.SetInt("healthLvl", health);
		PlayerPrefs.SetInt("lunchBoxLvl", 1);
		PlayerPrefs.SetInt("devilFruits", fruits);
		PlayerPrefs.SetInt("CurrentGold", gold);
		return p;
	}

	// Lets the run go on until the revive panel is open (a hit at health level 1 ends the stamina).
	static void Die(Play p)
	{
		// The panel is held through the UI root's transform, which finds it while it is still
		// inactive, so its activeSelf can be polled.
		GameObject panel = p.Game.uiRoot.transform.Find("ReviveContainer").gameObject;
		// Allows up to 40 seconds of frames for the panel to open; the short wait after it gives
		// the panel frames before its labels are read or its buttons pressed.
		Assert.True(p.Until(() => panel.activeSelf, 40));
		p.Wait(0.1f);
	}

	static void TapCoin(Play p)
	{
		// Polls in 0.1 second steps at most 200 times (20 seconds) until a coin has a screen
		// point; the tap is made even if none came.
		for (int i = 0; i < 200 && p.ScreenPoint("Coin", out _) == null; i++) p.Wait(0.1f);
		p.TapObject("Coin");
	}

	[Fact]
	public void StartUpLoadsMenuThenRun()
	{
		var p = new Play();
		Engine.Frame();
		Assert.Equal(0, Application.loadedLevel);
		// Assert.Single over 1..3 requires exactly one of Background1, Background2 and Background3
		// to be showing.
		Assert.Single(Enumerable.Range(1, 3), i => Shown("Background" + i));
		float bar = Bar(p);
		Engine.Frame();
		// The loading bar's value must grow between two frames.
		Assert.True(Bar(p) > bar);
		Assert.True(p.Until(() => Shown("PreloadJungle"), 3));
		p.Menu();
		Assert.True(p.Until(() => !Shown("Preloading") && !Shown("Blocker"), 1));
		Assert.False(Shown("PreloadJungle") || Shown("PreloadPirate"));
		Assert.True(p.Get("MainMenu").GetComponent<Animator>().GetBool("MoveIn"));
		// LoadTest and LoadEmpty load levels 2 and 3, Menu returns to level 1, and Play must reach
		// the run at level 4 within a second.
		p.Press("LoadTest");
		Assert.Equal(2, Application.loadedLevel);
		p.Press("Menu");
		Assert.Equal(1, Application.loadedLevel);
		p.Press("LoadEmpty");
		Assert.Equal(3, Application.loadedLevel);
		p.Press("Menu");
		p.Wait(1);
		p.Press("Play");
		Assert.True(p.Until(() => Application.loadedLevel == 4, 1));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void SettingsToggleTutorialAndSound()
	{
		var p = new Play().Menu();
		p.Wait(0.5f);
		Assert.Equal("Tutorial On", Text("TutorialLabel"));
		p.Press("Tutorial");
		Assert.Equal("Tutorial Off", Text("TutorialLabel"));
		// Turning the tutorial off sets each of these five detected flags to 1.
		foreach (string met in new[] { "detectedFruits", "detectedShield", "detectedAwakeCroc", "detectedPoisonMonkey", "detectedBigMushroom" })
			Assert.Equal(1, PlayerPrefs.GetInt(met));
		p.Press("Sound");
		// Sound off mutes the AudioListener and stores 0 under Sound; the mute still holds once
		// the run has started.
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		p.Press("Play");
		Assert.True(p.Until(() => Application.loadedLevel == 4 && p.Game.pauseSpeed > 0, 5));
		Assert.Equal(0, AudioListener.volume);
		p.Press("Pause");
		Assert.True(p.Get("Sound").GetComponent<UIToggle>().value);
		Assert.True(p.Get("Tutorial off").GetComponent<UISprite>().enabled);
		// In the pause menu the tutorial button only opens a confirmation dialog, so tutToggle
		// stays at 1.
		p.Press("TutorialButton");
		Assert.Contains("dialog \"Turn the tutorial on?", p.Log);
		Assert.Equal(1, PlayerPrefs.GetInt("tutToggle"));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void ReviveThenGiveUpEndsInMenuWithGold()
	{
		// With 100 gold banked and DeathCount 8, giving up must bank 100 plus this run's coins and
		// bring DeathCount to 9.
		var p = Shopped(gold: 100);
		PlayerPrefs.SetInt("DeathCount", 8);
		p.Run();
		// Taking a coin first makes goldCount positive when the run is given up.
		TapCoin(p);
		Die(p);
		Assert.Equal("5", Text("FruitCount"));
		Assert.Equal("x 1", Text("ReviveCost"));
		// The free revive adds one fruit (5 to 6) and then hides its button.
		p.Press("FreeReviveButton");
		Assert.Equal("6", Text("FruitCount"));
		Assert.False(Shown("FreeReviveButton"));
		// This revive costs one fruit (6 back to 5), clears isGameOver and turns the shield on.
		p.Press("Revive");
		BartyCtrl barty = p.Barty;
		Assert.True(p.Until(() => !barty.isGameOver, 3));
		Assert.Equal(5, PlayerPrefs.GetInt("devilFruits"));
		Assert.True(p.Barty.GetComponent<BartyPowerUpCtrl>().isShieldOn);
		Assert.Contains("achievement_helping_hand", p.Log);
		Die(p);
		// A second revive in the same run costs 2.
		Assert.Equal("x 2", Text("ReviveCost"));
		int gold = p.Game.goldCount;
		Assert.True(gold > 0);
		p.Press("GiveUp");
		Assert.True(p.Until(() => Application.loadedLevel == 1, 5));
		Assert.Equal(100 + gold, PlayerPrefs.GetInt("CurrentGold"));
		Assert.Equal(9, PlayerPrefs.GetInt("DeathCount"));
		// With DeathCount only at 9 after giving up, more_than_a_cat is not logged; the last test
		// gets it when DeathCount goes from 9 to 10.
		Assert.DoesNotContain("achievement_more_than_a_cat", p.Log);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void ShopBuysUpgradeThatActsNextRun()
	{
		var p = Shopped(gold: 1000);
		p.Run();
		p.Press("OpenShop");
		p.Wait(0.1f);
		Assert.Equal("1000 gold", Text("CurrentGold"));
		Assert.Equal("GOLD PACK / 1,000 gold / $0.99", Item("GoldPackContainer"));
		p.Press("Tab2");
		p.Wait(0.1f);
		Assert.Equal("HEALTH LEVEL 1 / Fruits and hits count x 2! / 600 gold", Item("HealthContainer"));
		p.Press("Buy");
		p.Wait(0.1f);
		// Buying health level 1 takes 600 of 1000 gold, leaving 400. The next level is offered at
		// 1200, and level 3 costs 2400 in a later test, so the cost doubles with each level.
		Assert.Equal(400, PlayerPrefs.GetInt("CurrentGold"));
		Assert.Equal("HEALTH LEVEL 2 / Fruits and hits count x 3! / 1200 gold", Item("HealthContainer"));
		// The current run keeps damage 100; the new health level only takes effect when the next
		// run starts, where damage is 50 and LifeMeter1 shows.
		Assert.Equal(100, p.Barty.damage);
		Die(p);
		p.Press("GiveUp");
		Assert.True(p.Until(() => Application.loadedLevel == 1, 5));
		p.Wait(1);
		p.Press("Play");
		Assert.True(p.Until(() => Application.loadedLevel == 4 && p.Game.pauseSpeed > 0, 5));
		Assert.Equal(50, p.Barty.damage);
		Assert.True(Shown("LifeMeter1"));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void LookAndSmallAids()
	{
		var p = new Play().Menu();
		p.TapObject("TestClick");
		Assert.Contains("TestClick", p.Log);
		// 60 * 1280 / 1500 is integer arithmetic: 76800 / 1500 = 51.
		Assert.Equal(60 * 1280 / 1500, p.Get("TitleText").GetComponent<GUIText>().fontSize);
		p.Run();
		float y = p.Barty.transform.parent.position.y;
		p.Press("Jump");
		p.Wait(0.2f);
		Assert.True(p.Barty.transform.parent.position.y > y + 0.3f);
		// After four GodMode presses stamina still drains; the fifth press makes it rise.
		for (int i = 0; i < 4; i++) p.Press("GodMode");
		float s = p.Barty.stamina;
		p.Wait(0.5f);
		Assert.True(p.Barty.stamina < s);
		p.Press("GodMode");
		s = p.Barty.stamina;
		p.Wait(0.2f);
		Assert.True(p.Barty.stamina > s);
		Assert.NotEqual("0 pts", Text("DistanceTxt"));
		// The distance label and its Shadow child must show the same text.
		Assert.Equal(Text("DistanceTxt"), p.Get("DistanceTxt").transform.Find("Shadow").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ShopLabelsAndCostsFollowEachItemsLevel()
	{
		var p = Shopped();
		foreach (var (key, lvl) in new[] { ("healthLvl", 3), ("lunchBoxLvl", 5), ("shieldDurLvl", 3), ("magnetDurLvl", 6), ("ramRateLvl", 4), ("coinDbler", 1) })
			PlayerPrefs.SetInt(key, lvl);
		p.Run();
		p.Press("OpenShop");
		p.Wait(0.1f);
		Assert.Equal("NO ADS / No more ads / $1.99", Item("NoAdsContainer"));
		Assert.Equal("COIN DOUBLER / Every coin counts twice / $2.99", Item("CoinDblContainer"));
		p.Press("Tab2");
		p.Wait(0.1f);
		// Health level 3 costs 2400, which is 600 doubled twice.
		Assert.Equal("HEALTH LEVEL 3 / Fruits and hits count x 4! / 2400 gold", Item("HealthContainer"));
		Assert.Equal("LUNCH BOX LEVEL 5 / Stamina drains slower / 1620 gold", Item("LunchBoxContainer"));
		// On this tab the Upgraded marker is showing and no Buy button is.
		Assert.True(Shown("Upgraded") && !Shown("Buy"));
		p.Press("Tab3");
		p.Wait(0.1f);
		Assert.Equal("SHIELD LEVEL 3 / Shield lasts + 3 sec / 630 gold", Item("ShieldDurContainer"));
		Assert.Equal("COIN MAGNET LEVEL 6 / Magnet lasts + 6 sec / 2100 gold", Item("MagnetDurContainer"));
		Assert.Equal("HEAD RAM RATE LEVEL 4 / Head rams come + 20% / 945 gold", Item("RamRateContainer"));
		p.Press("Tab4");
		p.Wait(0.1f);
		Assert.Equal("DEVIL'S FRUIT / 5 fruits to revive Barty / 500 gold", Item("DevilsFruitContainer"));
		Assert.Equal("MAGIC FINGER / Swipe over coins to collect them / 2000 gold", Item("MagicFingerContainer"));
		p.Press("Tab1");
		for (int i = 0; i < 5; i++) p.Press("Next");
		p.Wait(0.1f);
		// With coinDbler set, paging five items ahead on the first tab reaches an item marked
		// Purchased, with no Buy button.
		Assert.True(Shown("Purchased") && !Shown("Buy"));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void BuyWithTooLittleGoldSpendsNothing()
	{
		var p = Shopped(gold: 500);
		p.Run();
		p.Press("OpenShop");
		p.Press("Tab4");
		p.Wait(0.1f);
		// The devil's fruit costs exactly the 500 gold on hand, so this buy goes through: gold
		// falls to 0 and fruits go from 5 to 10.
		p.Press("Buy");
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentGold"));
		Assert.Equal(10, PlayerPrefs.GetInt("devilFruits"));
		p.Wait(0.1f);
		// This Buy and the four after it all fail with 0 gold, which gives five "NOT ENOUGH GOLD"
		// messages and five dialogs.
		p.Press("Buy");
		foreach (string tab in new[] { "Next", "Next", "Tab2", "Next" })
		{
			p.Press(tab);
			p.Wait(0.5f);
			p.Press("Buy");
		}
		Assert.Equal(5, p.Log.Split("NOT ENOUGH GOLD").Length - 1);
		Assert.Equal(5, p.Log.Split("dialog \"Not enough gold").Length - 1);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentGold"));
		Assert.Equal(10, PlayerPrefs.GetInt("devilFruits"));
		Assert.Equal(0, PlayerPrefs.GetInt("bouncyBananaLvl") + PlayerPrefs.GetInt("magicFingerLvl"));
		// Health and lunch box both stay at level 1, so the sum is 2.
		Assert.Equal(2, PlayerPrefs.GetInt("healthLvl") + PlayerPrefs.GetInt("lunchBoxLvl"));
		p.Press("Tab1");
		p.Wait(0.1f);
		p.Press("Buy");
		// The gold pack goes through the googleIAP purchase, which answers unpaid here, so neither
		// gold nor goldPack changes.
		Assert.Contains("googleIAP: purchase GoldPack answered unpaid", p.Log);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentGold") + PlayerPrefs.GetInt("goldPack"));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void HealthAndLunchBoxLevelsSetDamageAndDrainAtRunStart()
	{
		// damage is indexed by health level 1..4 (100, 50, 34, 25), and levels 5 and 6 clamp to
		// health 4. drain is the stamina lost per second at lunchBoxLvl 1..6, 0.5 less at each
		// level. For example, lvl 5 gives health 4, damage 25 and drain 0.5.
		float[] damage = { 100, 50, 34, 25, 25, 25 }, drain = { 2.5f, 2, 1.5f, 1, 0.5f, 0 };
		for (int lvl = 1; lvl <= 6; lvl++)
		{
			int health = System.Math.Min(lvl, 4);
			var p = Shopped(health: health);
			PlayerPrefs.SetInt("lunchBoxLvl", lvl);
			p.Run();
			BartyCtrl barty = p.Barty;
			Assert.Equal(damage[lvl - 1], barty.damage);
			// Only LifeMeter (health - 1) is shown: health 1 shows none, and health 4 shows just
			// LifeMeter3.
			for (int m = 1; m <= 3; m++) Assert.Equal(m == health - 1, Shown("LifeMeter" + m));
			float s = barty.stamina;
			p.Wait(1);
			// Measured over one second of frames and compared to two decimals.
			Assert.Equal(drain[lvl - 1], s - barty.stamina, 2);
		}
	}

	[Fact]
	public void ReviveCostRisesByOneAndAchievementsComeAtThresholds()
	{
		// With 2 fruits the first revive (cost 1) succeeds and the second (cost 2) must fail.
		var p = Shopped(fruits: 2);
		PlayerPrefs.SetInt("reviveCount", 2);
		PlayerPrefs.SetInt("DeathCount", 9);
		p.Run();
		Die(p);
		Assert.Equal("x 1", Text("ReviveCost"));
		p.Press("Revive");
		Assert.Equal(1, PlayerPrefs.GetInt("devilFruits"));
		// With reviveCount at 2 beforehand, this first revive logs zombie_master.
		Assert.Contains("achievement_zombie_master", p.Log);
		Die(p);
		Assert.Equal("x 2", Text("ReviveCost"));
		p.Press("Revive");
		p.Wait(1);
		Assert.True(p.Barty.isGameOver);
		Assert.Equal(1, PlayerPrefs.GetInt("devilFruits"));
		// The failed revive leaves the run over and the one fruit unspent; either a not-enough
		// message is printed or the shop opens.
		Assert.True(p.Log.Contains("Not enough devil's fruit") || Shown("ShopContainer"));
		p.Press("GiveUp");
		// Giving up takes DeathCount from 9 to 10 and logs more_than_a_cat, but neither the
		// immortal nor the never_give_up achievement.
		Assert.Contains("achievement_more_than_a_cat", p.Log);
		Assert.DoesNotContain("achievement_immortal", p.Log);
		Assert.DoesNotContain("achievement_never_give_up", p.Log);

		p = Shopped();
		// Both counts start at 99, so one revive logs immortal and one give-up logs never_give_up.
		PlayerPrefs.SetInt("reviveCount", 99);
		PlayerPrefs.SetInt("DeathCount", 99);
		p.Run();
		Die(p);
		p.Press("Revive");
		Assert.Contains("achievement_immortal", p.Log);
		Die(p);
		p.Press("GiveUp");
		Assert.Contains("achievement_never_give_up", p.Log);
	}
}
