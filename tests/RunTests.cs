/*
 * Plays runs at level 4 with chosen seeds and prefs. It checks scrolling, scoring and stamina
 * drain, the order in which level modules appear, pooled reuse of modules and coins, power-ups and
 * touch input. NewRun writes prefs after the Play constructor and before Run, and can turn god
 * mode on. Modules steps frames itself and records each module root whose active flag turns on. It
 * keeps the active dictionary across calls within one test, so a module still active from an
 * earlier call is not counted again. Module roots are engine roots with a Ground or Water child.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	// Prefs a previous run or the shop would have left; easyModeCount is the number of runs played before.
	static Play NewRun(int seed = 1, int runs = 0, bool god = false, params (string key, int value)[] prefs)
	{
		// runs is written as easyModeCount, which the run raises by one (3 becomes 4 in a test
		// below).
		var p = new Play(seed);
		PlayerPrefs.SetInt("easyModeCount", runs);
		foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
		p.Run();
		// Five GodMode presses are the count at which stamina stops draining and rises (see
		// LookAndSmallAids).
		if (god) for (int i = 0; i < 5; i++) p.Press("GodMode");
		return p;
	}

	/// <summary>
	/// Any root with a Ground or Water child counts as a module, active or not.
	/// </summary>
	static GameObject[] ModuleRoots() => Engine.Roots.Where(r => r.transform.Find("Ground") != null || r.transform.Find("Water") != null).ToArray();

	readonly Dictionary<GameObject, bool> active = new Dictionary<GameObject, bool>();

	// Runs that long, noting each module when it is spawned (again, for a pooled one) and when.
	List<(string name, float time)> Modules(Play p, float seconds)
	{
		var spawned = new List<(string, float)>();
		for (int i = 0; i < seconds * 60; i++)
		{
			foreach (GameObject m in ModuleRoots())
			{
				// A module is recorded when it is active now and was either never seen or inactive
				// last frame, so a pooled module coming back counts again. The "(Clone)" suffix
				// Unity adds on instantiation is removed so names match the prefab names.
				if (m.activeSelf && (!active.TryGetValue(m, out bool was) || !was)) spawned.Add((m.name.Replace("(Clone)", ""), Time.time));
				active[m] = m.activeSelf;
			}
			Engine.Frame();
		}
		return spawned;
	}

	/// <summary>
	/// Counts an object as on screen when its x lies between -12 and right (10 by default).
	/// </summary>
	static bool OnScreen(GameObject g, float right = 10) => g.transform.position.x < right && g.transform.position.x > -12;

	static void TapAt(Play p, Vector3 world)
	{
		// Converts through the main camera so the tap lands where the object is drawn.
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		p.Tap(s.x, s.y);
	}

	[Fact]
	public void TheRunScrollsScoresAndDrainsUntilTheRevivePanel()
	{
		var p = new Play();
		p.Menu();
		p.Press("Tutorial");
		p.Press("Play");
		Assert.True(p.Until(() => Driver.Named("Ready").Any(), 3));
		Assert.True(p.Until(() => Driver.Named("Go").Any(), 2));
		Assert.True(p.Until(() => p.Game.pauseSpeed > 0, 1));
		GameObject bush = p.Get("Bush");
		float x = bush.transform.position.x, points = p.Game.points, dist = p.Game.dist;
		p.Wait(0.5f);
		// In half a second points and dist each rise by more than 4 and the bush moves left by
		// more than 5; it then reappears right of its start within 3 seconds.
		Assert.True(p.Game.points > points + 4 && p.Game.dist > dist + 4);
		Assert.True(bush.transform.position.x < x - 5);
		Assert.True(p.Until(() => bush.transform.position.x > x, 3));
		Assert.True(p.Barty.stamina < 100);
		Assert.Equal(p.Barty.stamina / 100, p.Get("StaminaBar").GetComponent<UIProgressBar>().value, 2);

		TextMesh sign = GameObject.Find("Forest/SignPost/Text").GetComponent<TextMesh>();
		Assert.True(p.Until(() => sign.text != "0m", 12));
		// The signpost shows a distance in metres between dist and dist + 30.
		Assert.InRange(int.Parse(sign.text.TrimEnd('m')), p.Game.dist, p.Game.dist + 30);
		Assert.True(p.Until(() => p.Game.diffFactor > 1, 12));
		// The first rise puts diffFactor at 1.03.
		Assert.Equal(1.03f, p.Game.diffFactor, 3);

		GameObject blood = p.Barty.transform.Find("CFXM2_BloodHeavy").gameObject;
		Assert.False(blood.activeSelf);
		// The blood effect turns on with a hit that leaves stamina below 33; the revive panel
		// follows with stamina and pauseSpeed both 0.
		Assert.True(p.Until(() => blood.activeSelf, 15));
		Assert.True(p.Barty.stamina < 33);
		Assert.True(p.Until(() => Driver.Named("ReviveContainer").Any(), 15));
		Assert.True(p.Barty.isGameOver);
		Assert.Equal(0, p.Barty.stamina);
		Assert.Equal(0, p.Game.pauseSpeed);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void LevelIsMadeModuleByModuleWithEnemiesOnTheGround()
	{
		var p = NewRun();
		GameObject start = p.Get("Start");
		var spawned = Modules(p, 9);
		// With no runs played, the first 9 seconds bring Start, Monkey, Coins and Axe in that
		// order, and the next 4 bring River and Island.
		Assert.Equal(new[] { "Start", "Monkey", "Coins", "Axe" }, spawned.Select(m => m.name));
		// The axe module's root stands at y 0, while HeadRam stands at y 2.5.
		Assert.Equal(0, p.Get("PirateAxe").transform.root.position.y, 2);
		Assert.Equal(2.5f, p.Get("HeadRam").transform.position.y, 2);
		GameObject coins = p.Get("Coin").transform.root.gameObject;
		spawned = Modules(p, 4);
		Assert.Equal(new[] { "River", "Island" }, spawned.Select(m => m.name));
		Assert.True(p.Get("Sea").activeSelf);
		// By the river, Start is either destroyed or inactive, and the coins module has been put
		// away.
		Assert.True(!start || !start.activeSelf);
		Assert.False(coins.activeSelf);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void CoinsSweptWithTheMagicFingerCountDoubleAndAreKept()
	{
		var p = NewRun(prefs: new[] { ("magicFingerLvl", 1), ("coinDbler", 1) });
		GameObject coins = null;
		// Waits for a coin group on the Tappable layer whose x lies between -12 and 0.
		Assert.True(p.Until(() => (coins = Driver.Named("Coins").FirstOrDefault(c => c.layer == Levels.Tappable && OnScreen(c, 0))) != null, 10));
		Vector3 a = Camera.main.WorldToScreenPoint(coins.transform.position + new Vector3(-1, 0.8f, 0));
		Vector3 b = Camera.main.WorldToScreenPoint(coins.transform.position + new Vector3(6, 0.8f, 0));
		// The swipe runs from 1 unit left to 6 units right of the group, 0.8 above it; with the
		// coin doubler the taken coins count 10.
		p.Swipe(a.x, a.y, b.x, b.y);
		Assert.Equal(10, p.Game.goldCount);
		p.Wait(0.1f);
		Assert.Equal("10", p.Game.GoldTxt.GetComponent<UILabel>().text);
		Assert.True(p.Until(() => Driver.Named("ReviveContainer").Any(), 20));
		p.Press("GiveUp");
		Assert.True(p.Until(() => Application.loadedLevel == 1, 5));
		// Coins taken in the run are banked when it is given up.
		Assert.Equal(10, PlayerPrefs.GetInt("CurrentGold"));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void TappedShieldShowsForItsUpgradedDuration()
	{
		var p = NewRun(4, prefs: ("shieldDurLvl", 2));
		GameObject power = null;
		Assert.True(p.Until(() => (power = Driver.Named("Shield").FirstOrDefault(s => OnScreen(s))) != null, 8));
		GameObject icon = p.Barty.transform.Find("PowerUpImgGrp/Shield").gameObject;
		Assert.False(icon.activeSelf);
		p.TapObject("Shield");
		float shown = Time.time;
		Assert.True(icon.activeSelf && p.Barty.GetComponent<BartyPowerUpCtrl>().isShieldOn);
		Assert.False(power.activeSelf);
		float stamina = p.Barty.stamina;
		p.Wait(1);
		// With the shield on, stamina does not change over a second.
		Assert.Equal(stamina, p.Barty.stamina);
		Assert.True(p.Until(() => !icon.activeSelf, 9));
		// At shieldDurLvl 2 the shield lasts 8 seconds, give or take 0.1.
		Assert.InRange(Time.time - shown, 7.9f, 8.1f);
		Assert.False(p.Barty.GetComponent<BartyPowerUpCtrl>().isShieldOn);

		p = NewRun(14, prefs: ("ramDurLvl", 5));   // the difficulty rises once while the head ram lasts
		Assert.True(p.Until(() => Driver.Named("HeadRam").Any(s => OnScreen(s)), 8));
		float diff = p.Game.diffFactor;
		p.TapObject("HeadRam");
		Assert.True(p.Until(() => !p.Barty.GetComponent<BartyPowerUpCtrl>().isHeadRamOn, 13));
		// One difficulty step is 0.03.
		Assert.Equal(diff + 0.03f, p.Game.diffFactor, 3);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void TouchesTakeCoinsAndBeatTheAxe()
	{
		var p = NewRun();
		GameObject monkey = null;
		Assert.True(p.Until(() => (monkey = Driver.Named("Monkey").FirstOrDefault(m => m.layer != 0 && OnScreen(m, 5))) != null, 10));
		p.TapObject("Monkey", true);
		Assert.True(p.Until(() => Driver.Named("Coin").Any(c => OnScreen(c, 5)), 10));
		Vector3 coin = p.ScreenPoint("Coin", out _).Value;   // a second finger, while the first is held on the sky
		// Finger 0 is held still on the sky at (640, 680) while finger 1 begins on the coin; only
		// the second touch takes the coin.
		Input.touches = new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2(640, 680) }, new Touch { fingerId = 1, phase = TouchPhase.Began, position = new Vector2(coin.x, coin.y) } };
		Engine.Frame();
		// Clearing the touches keeps later frames from seeing a finger still down.
		Input.touches = new Touch[0];
		Assert.Equal(1, p.Game.goldCount);
		Assert.True(p.Until(() => Driver.Named("PirateAxe").Any(a => OnScreen(a, 6)), 5));
		float points = p.Game.points;
		p.SwipeObject("PirateAxe", "left", true);
		Assert.True(monkey.transform.Find("monkey/FruitSwipeDetectBig").gameObject.activeSelf, "a lifted finger threw the fruit later");
		// Swiping the axe away adds 40 to 43 points.
		Assert.InRange(p.Game.points - points, 40, 43);
		float stamina = p.Barty.stamina;
		Assert.True(p.Until(() => p.Get("PirateAxe").transform.position.x < -10, 3));
		// Stamina drops by less than 10 while the swiped axe passes.
		Assert.True(p.Barty.stamina > stamina - 10);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void FirstModulesFollowTheNumberOfRunsPlayed()
	{
		var p = NewRun(runs: 3);
		// With three runs played the first modules are Start then Monkey; at nine runs, Start is
		// missing and a Hard module comes before Monkeys.
		Assert.Equal(new[] { "Start", "Monkey" }, Modules(p, 4).Select(m => m.name));
		Assert.Equal(4, PlayerPrefs.GetInt("easyModeCount"));

		p = NewRun(runs: 9, god: true);
		var spawned = Modules(p, 5).Select(m => m.name).ToArray();
		Assert.Equal(2, spawned.Length);
		Assert.Matches("^Hard[1-4]$", spawned[0]);
		Assert.Matches("^Monkeys[1-3]$", spawned[1]);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void LaterRunsTakeTheOtherChainAndNeverRunOutOfGround()
	{
		// After four runs the chain is Start, Monkeys, AxeNative, Axe, a random river, Island,
		// Connector and then a Random module.
		var p = NewRun(runs: 4, god: true);
		var spawned = Modules(p, 38);
		string[] names = spawned.Select(m => m.name).ToArray();
		Assert.Equal("Start", names[0]);
		Assert.Matches("^Monkeys[1-3]$", names[1]);
		Assert.Matches("^AxeNative[1-3]$", names[2]);
		Assert.Equal("Axe", names[3]);
		Assert.Matches("^RandomRiver[AB]$", names[4]);
		Assert.Equal(new[] { "Island", "Connector" }, names.Skip(5).Take(2));
		Assert.Matches("^Random[ABC]$", names[7]);
		// Each gap between module spawns, and the time since the last one, must stay under 7
		// seconds over the 38 second run.
		for (int i = 1; i < spawned.Count; i++) Assert.True(spawned[i].time - spawned[i - 1].time < 7, "no module after " + names[i - 1]);
		Assert.True(Time.time - spawned.Last().time < 7, "no module after " + names.Last() + " at " + spawned.Last().time);
	}

	[Fact]
	public void HitsTakeStaminaAndComboOnlyWithoutAShield()
	{
		// lunchBoxLvl 6 drains no stamina, so any drop below 100 comes from a hit.
		var p = NewRun(4, prefs: ("lunchBoxLvl", 6));
		var powers = p.Barty.GetComponent<BartyPowerUpCtrl>();
		Assert.True(p.Until(() => Driver.Named("FruitSwipeDetectBig").Any(h => h.transform.position.x < -4.6f), 12));
		p.SwipeObject("FruitSwipeDetectBig", "left");
		Assert.True(p.Until(() => Driver.Named("Shield").Any(s => OnScreen(s, 11)), 3));
		p.TapObject("Shield");
		Assert.True(powers.isShieldOn);
		var axe = p.Get("PirateAxe").GetComponent<PirateAxeSwipeCtrl>();
		Assert.True(p.Until(() => axe.hasCollided, 4));
		float low = 100;
		// Tracks the lowest stamina until combo reaches 1; it must stay 100, so the axe hit taken
		// under the shield cost nothing.
		Assert.True(p.Until(() => (low = Mathf.Min(low, p.Barty.stamina)) < 0 || p.Game.combo == 1, 2));
		Assert.Equal(100, low);
		// A Spike hit under the shield also costs no stamina and leaves the combo at 1.
		p.Barty.SendMessage("TakeDamage", "Spike");
		p.Wait(0.5f);
		Assert.True(powers.isShieldOn);
		Assert.Equal(100, p.Barty.stamina);
		Assert.Equal(1, p.Game.combo);

		Assert.True(p.Until(() => p.Barty.stamina < 100, 10));
		Assert.False(powers.isShieldOn);
		// The next unshielded hit removes the shield, drops stamina from 100 to 50 and resets
		// combo to 0.
		Assert.Equal(50, p.Barty.stamina);
		Assert.Equal(0, p.Game.combo);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void CollectedCoinsAndUsedModulesComeBackFromThePool()
	{
		var p = NewRun(god: true);
		GameObject start = p.Get("Start");
		Assert.True(p.Until(() => Driver.Named("Coin").Any(c => OnScreen(c, 5)), 10));
		p.TapObject("Coin");
		Assert.Equal(1, p.Game.goldCount);
		// A taken coin stays in place with its renderer and collider off.
		GameObject coin = Driver.Named("Coin").Single(c => !c.GetComponent<Renderer>().enabled);
		Assert.False(coin.GetComponent<Collider>().enabled);
		GameObject group = coin.transform.root.gameObject, island = null;
		Assert.True(p.Until(() => !group.activeSelf, 5));
		Assert.True(p.Until(() => (island = Driver.Named("Island").FirstOrDefault()) != null, 3));
		// When its group comes back from the pool, the coin is shown and can be hit again, and
		// tapping it brings goldCount to 2.
		Assert.True(p.Until(() => group.activeSelf, 15));
		Assert.True(coin.GetComponent<Renderer>().enabled && coin.GetComponent<Collider>().enabled);
		Assert.True(p.Until(() => OnScreen(coin, 5), 5));
		TapAt(p, coin.transform.position);
		Assert.Equal(2, p.Game.goldCount);

		// Start is kept inactive at (10, 0, 0); Island leaves and comes back at (20, 2.2, 0).
		Assert.True(start != null, "the first module was destroyed, not despawned");
		Assert.False(start.activeSelf);
		Assert.Equal(new Vector3(10, 0, 0), start.transform.position);
		Assert.True(p.Until(() => !island.activeSelf, 5));
		Assert.True(p.Until(() => island.activeSelf, 10));
		Assert.Equal(new Vector3(20, 2.2f, 0), island.transform.position);
		Assert.Equal(0, Engine.Errors);
	}
}
