using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CreatureTests
{
	// The next enemy of that name ahead of Barty (a pooled root, not a module of the same name).
	static Transform Enemy(string name, float from = -7)
	{
		return Driver.All().Where(g => g.name == name + "(Clone)" && g.transform.parent == null && g.layer != 0 && g.transform.position.x > from)
			.Select(g => g.transform).OrderBy(t => t.position.x).FirstOrDefault();
	}

	static Transform Reach(Play p, string name, float x, float from = -7)
	{
		// Gives up after 30 s. The enemy is looked up again at the end, so the one returned is the
		// nearest at that frame.
		Assert.True(p.Until(() => Enemy(name, from) && Enemy(name, from).position.x < x, 30), name + " never came");
		return Enemy(name, from);
	}

	static Vector3 Screen(Transform t, float dx, float dy) { return Camera.main.WorldToScreenPoint(t.position + new Vector3(dx, dy, 0)); }
	static void Tap(Play p, Transform t, float dx, float dy) { Vector3 s = Screen(t, dx, dy); p.Tap(s.x, s.y); }
	static void Swipe(Play p, Transform t, float dx, float dy, float px, float py) { Vector3 s = Screen(t, dx, dy); p.Swipe(s.x, s.y, s.x + px, s.y + py); }

	// Plays on until the condition holds, beating each axe, native and spike that comes (unless left alone); the others are let be.
	static void Beat(Play p, Func<bool> until, Func<Transform, bool> leave = null, float seconds = 30)
	{
		var done = new System.Collections.Generic.HashSet<Transform>();
		// Each pass is budgeted as one sixtieth of a second, but a pass that acts on an enemy runs
		// no frame. So 30 s means at most 1800 frames, and fewer when enemies come.
		for (int i = 0; i < seconds * 60 && !until(); i++)
		{
			// Forget enemies that went back inactive or passed x = -7, so a pooled object that
			// comes round again is beaten anew.
			done.RemoveWhere(t => !t.gameObject.activeSelf || t.position.x < -7);
			// Only enemies ahead of x = -3 and nearer than x = 9 are considered. The first kind in
			// this list wins over a nearer enemy of a later kind.
			Transform e = new[] { "Axe", "Native", "Spikes" }.Select(n => Enemy(n, -3)).FirstOrDefault(t => t && t.position.x < 9 && !done.Contains(t));
			if (e == null) { Engine.Frame(); continue; }
			done.Add(e);
			// An enemy that is left alone still goes into done, so it is not asked about again
			// each frame.
			if (leave != null && leave(e)) continue;
			if (e.name == "Axe(Clone)") Swipe(p, e, 0, 1.1f, -200, 0);
			else if (e.name == "Native(Clone)") Swipe(p, e, 0, 1.2f, 0, 200);
			else Tap(p, e, 0, 0.6f);
		}
		if (!until()) Assert.Fail("it never came: " + p.Show());
	}

	/// <summary>
	/// Points less distance, which is only what creatures and fruit added. A fed monkey gives 100,
	/// for example.
	/// </summary>
	static float Bonus(Play p) { return p.Game.points - p.Game.dist; }

	// Runs frames until the condition holds; what that frame added to the bonus points and to the stamina.
	static (float bonus, float stamina) Until(Play p, Func<bool> condition, float seconds = 5)
	{
		// The difference covers only the single frame where the condition first holds. Anything
		// that changed in earlier frames is not counted.
		for (int i = 0; i < seconds * 60; i++)
		{
			float bonus = Bonus(p), stamina = p.Barty.stamina;
			Engine.Frame();
			if (condition()) return (Bonus(p) - bonus, p.Barty.stamina - stamina);
		}
		Assert.Fail("it never came");
		// Never reached, since Assert.Fail throws, but the compiler still needs a return.
		return (0, 0);
	}

	[Fact]
	public void FeedBarty()
	{
		var p = new Play().Run();
		Transform monkey = Reach(p, "Monkey", -3.4f);
		Swipe(p, monkey, -0.3f, 1.5f, 0, 200);
		var (bonus, stamina) = Until(p, () => p.Game.combo == 1);
		Assert.Equal(100, bonus, 0.01);
		Assert.Equal(p.Barty.damage, stamina, 0.1);
		Assert.Equal(1, p.Game.bananaEatenCount);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void AxeBeatenBySwipe()
	{
		var p = new Play().Run();
		Transform axe = Reach(p, "Axe", 4);
		float stamina = p.Barty.stamina, bonus = Bonus(p);
		Swipe(p, axe, 0, 1.1f, -200, 0);
		Assert.Equal(40, Bonus(p) - bonus, 0.01);
		Assert.True(p.Until(() => axe.position.x < -20, 3));
		// Up to 5 stamina may go while the axe passes, from the drain rather than from a hit.
		Assert.InRange(p.Barty.stamina, stamina - 5, stamina);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void TutorialStopsUntilItsGesture()
	{
		var p = WithTutorials();
		// The run stands still (pauseSpeed 0) until the first tap.
		Assert.Equal(0, p.Game.pauseSpeed);
		Assert.Equal("ESCAPE FROM THE PIRATE!", p.Tutor.enemyTypeLabel.GetComponent<UILabel>().text);
		p.Tap(640, 360);
		Assert.Equal(1, p.Game.pauseSpeed);
		Assert.True(p.Until(() => p.Tutor.isTuting, 15));
		p.Wait(1.5f);
		Assert.Equal("GOLD COINS!", p.Tutor.enemyTypeLabel.GetComponent<UILabel>().text);
		// The tutorial holds the game at time scale 0 until its gesture comes.
		Assert.Equal(0, Time.timeScale, 0.01);
		Assert.True(p.Tutor.instFinger);
		Tap(p, Enemy("Coins"), 0, 0.8f);
		Assert.False(p.Tutor.isTuting);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, p.Game.goldCount);
		Assert.Equal(1, PlayerPrefs.GetInt("detectedCoin"));
		Assert.Equal(0, Engine.Errors);
	}

	// Into the run with the tutorials on, at Barty's intro once it takes input.
	static Play WithTutorials()
	{
		var p = new Play().Run(true);
		p.Wait(1.2f);
		return p;
	}

	// The tutorial of that label stops the game; the wrong gesture leaves it stopped, the right one resumes it.
	static void Stop(Play p, string label, Action wrong, Action right)
	{
		Assert.True(p.Until(() => p.Tutor.isTuting, 20), label + " never shown");
		p.Wait(1.2f);
		Assert.Equal(label, p.Tutor.enemyTypeLabel.GetComponent<UILabel>().text);
		wrong();
		p.Wait(0.2f);
		Assert.True(p.Tutor.isTuting && p.Game.pauseSpeed == 0, label + " resumed on a wrong gesture");
		right();
		Assert.False(p.Tutor.isTuting, label + " not resumed");
		Assert.Equal(1, p.Game.pauseSpeed);
	}

	[Fact]
	public void TutorialResumesOnlyOnItsGesture()
	{
		var p = WithTutorials();
		p.Tap(640, 360);
		// The same tap serves as the wrong gesture for the coins and as the right one for the
		// sleeping croc.
		Action sky = () => p.Tap(640, 680);
		Stop(p, "GOLD COINS!", sky, () => Tap(p, Enemy("Coins"), 0, 0.8f));
		Stop(p, "FOREST MONKEY", () => Tap(p, Enemy("Monkey"), -0.3f, 1.5f), () => Swipe(p, Enemy("Monkey"), -0.3f, 1.5f, 0, 200));
		Stop(p, "PIRATE AXE", () => Swipe(p, Enemy("Axe"), 0, 1.1f, 0, 200), () => Swipe(p, Enemy("Axe"), 0, 1.1f, -200, 0));
		Stop(p, "SHARP SPIKE", () => Swipe(p, Enemy("Spikes"), 0, 3, 0, -200), () => Tap(p, Enemy("Spikes"), 0, 0.6f));
		p.Wait(1);
		Tap(p, Reach(p, "Spikes", 5), 0, 0.6f);
		Stop(p, "NATIVE SHIELD WARRIOR", () => Swipe(p, Enemy("Native"), 0, 1.2f, 0, -200), () => Swipe(p, Enemy("Native"), 0, 1.2f, 0, 200));
		Stop(p, "WILD MUSHROOM", () => Swipe(p, Enemy("Mushroom"), 0, 0.6f, 0, 200), () => Swipe(p, Enemy("Mushroom"), 0, 0.6f, 0, -200));
		Stop(p, "SLEEPING CROCODILE", () => Tap(p, Enemy("Croc"), 0, 0.3f), sky);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void FruitOnPirateBartyAndFloor()
	{
		var p = new Play(9);
		PlayerPrefs.SetInt("easyModeCount", 9);   // a tenth run: an axe and a spike, then three monkeys
		p.Run();
		Reach(p, "Axe", 4);
		Assert.True(p.Until(() => p.Barty.stamina < 50, 3));   // hit: with low stamina a thrown fruit drifts further left
		Tap(p, Reach(p, "Spikes", 5), 0, 0.6f);
		Transform m0 = Reach(p, "Monkey", -3);
		Swipe(p, m0, -0.3f, 1.5f, 0, 200);
		// The search starts just past m0, so the monkey already fed is not found again.
		Transform m1 = Reach(p, "Monkey", 0.6f, m0.position.x + 1);
		Swipe(p, m1, -0.3f, 1.5f, 0, 200);
		Transform axe = Reach(p, "Axe", 11);
		Swipe(p, axe, 0, 1.1f, -200, 0);
		var pirate = Until(p, () => p.Game.bananaHitPirateCount == 1);
		Assert.Equal(150, pirate.bonus, 0.01);
		Assert.Equal(1, p.Game.combo);
		// The fruit on the pirate is the only fruit at z = -6. Single fails on none or on two.
		GameObject thrown = Driver.All().Single(g => g.GetComponent<fruitsCtrl>() && g.transform.position.z == -6);
		p.Wait(0.1f);
		// The fruit must still be there after 0.1 s and gone by 0.3 s.
		Assert.True(thrown, "the fruit on the pirate went before its 0.2 s");
		Assert.True(p.Until(() => !thrown, 0.2f));
		// Each search starts past the previous one of that kind, for the same reason.
		Swipe(p, Reach(p, "Monkey", 8, m1.position.x + 1), -0.3f, 1.5f, 0, 200);
		Swipe(p, Reach(p, "Axe", 11, axe.position.x + 1), 0, 1.1f, -200, 0);
		var eaten = Until(p, () => p.Game.combo == 2);
		Assert.Equal(100, eaten.bonus, 0.01);
		Assert.Equal("BANANA \n COMBO x2", p.Game.comboLabel.GetComponent<UILabel>().text);
		Tap(p, Reach(p, "Spikes", 5), 0, 0.6f);
		var floor = Until(p, () => p.Game.combo == 0);
		// The fallen fruit gives 160 and ends the combo, with stamina unchanged.
		Assert.Equal(160, floor.bonus, 0.01);
		Assert.Equal("GREAT!\n +160PTS", p.Game.comboLabel.GetComponent<UILabel>().text);
		Assert.True(p.Game.wastedBananaCount > 0);
		Assert.Equal(0, floor.stamina, 0.1);
		SwordCtrl sword = p.Get("Pirate_FaceFx").GetComponent<SwordCtrl>();
		Assert.True(sword.sabre.activeSelf && sword.audio.clip == sword.drawSwordSFX);
		Assert.Equal(0, Engine.Errors);
	}

	// A later run (modules at random, by the seed) with the lunch box that stops the drain; the awake croc's tutorial only if asked.
	static Play Start(int seed, int runs, bool tutorialOn = false)
	{
		var p = new Play(seed);
		PlayerPrefs.SetInt("easyModeCount", runs);
		PlayerPrefs.SetInt("lunchBoxLvl", 6);
		p.Run();
		// Set after Run; zero lets the awake croc's tutorial show in this run.
		if (tutorialOn) p.Tutor.detectedAwakeCroc = 0;
		return p;
	}

	[Fact]
	public void AxeHitsUnlessSwipedSideways()
	{
		var p = new Play().Run();
		Swipe(p, Reach(p, "Monkey", -1.4f), -0.3f, 1.5f, 0, 200);
		Transform axe = Reach(p, "Axe", 4);
		float bonus = Bonus(p);
		Swipe(p, axe, 0, 1.1f, 0, 200);
		Assert.True(p.Until(() => p.Game.combo == 1, 3));
		Assert.Equal(100, Bonus(p) - bonus, 0.01);
		var hit = Until(p, () => p.Game.combo == 0, 2);
		Assert.Equal(-p.Barty.damage, hit.stamina, 0.1);
		Assert.True(p.Until(() => !p.Barty.transform.Find("Body").GetComponent<SkinnedMeshRenderer>().enabled, 0.2f));
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void NativeBashesUnlessSwipedUp()
	{
		// The seed fixes which modules come, and these tests rely on it. Another seed may bring
		// other creatures, or none.
		var p = Start(1, 9);
		Transform native = Reach(p, "Native", 5);
		float bonus = Bonus(p);
		Swipe(p, native, 0, 1.2f, 0, 200);
		Assert.Equal(60, Bonus(p) - bonus, 0.01);
		Assert.True(p.Until(() => native.position.x < -20, 2));
		Assert.Equal(100, p.Barty.stamina);
		bonus = Bonus(p);
		Swipe(p, Reach(p, "Native", 5), 0, 1.2f, 0, -200);
		Assert.Equal(0, Bonus(p) - bonus, 0.5);
		// Natives are left to hit, and the next one gets two seconds to do it.
		Beat(p, () => p.Barty.stamina < 100, t => t.name == "Native(Clone)", 2);
		Assert.Equal(100 - p.Barty.damage, p.Barty.stamina, 0.1);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void SpikeHurtsUnlessTapped()
	{
		var p = Start(12, 9);
		Beat(p, () => Enemy("Spikes") && Enemy("Spikes").position.x < 5, t => t.name == "Spikes(Clone)");
		Transform spike = Enemy("Spikes");
		float bonus = Bonus(p);
		Tap(p, spike, 0, 0.6f);
		Assert.Equal(50, Bonus(p) - bonus, 0.01);
		Beat(p, () => spike.position.x < -20);
		Assert.Equal(100, p.Barty.stamina);
		Beat(p, () => p.Barty.stamina < 100, t => t.name == "Spikes(Clone)", 10);
		Assert.Equal(100 - p.Barty.damage, p.Barty.stamina, 0.1);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void ElephantKicksUnlessSwipedDown()
	{
		var p = Start(9, 4);
		Beat(p, () => Enemy("Elephant") && Enemy("Elephant").position.x < 6);
		Transform elephant = Enemy("Elephant");
		float bonus = Bonus(p), stamina = p.Barty.stamina;
		Swipe(p, elephant, 0, 1.5f, 0, -200);
		Assert.Equal(50, Bonus(p) - bonus, 0.01);
		Assert.All(elephant.GetComponentsInChildren<BoxCollider>().Where(c => c.name == "Cube"), c => Assert.True(c.enabled));
		Beat(p, () => elephant.position.x < -20);
		Assert.Equal(stamina, p.Barty.stamina);
		Beat(p, () => Enemy("Elephant") && Enemy("Elephant").position.x < 6);
		// Beat never handles elephants, so this one kicks. It gets two seconds.
		Beat(p, () => p.Barty.stamina < stamina, null, 2);
		Assert.Equal(stamina - p.Barty.damage, p.Barty.stamina, 0.1);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void MushroomChargedBouncesHigher()
	{
		float[] top = new float[2];
		for (int charged = 0; charged < 2; charged++)
		{
			var p = Start(3, 9);
			Beat(p, () => Enemy("Mushroom") && Enemy("Mushroom").position.x < 5);
			// Height is read on Barty's parent.
			Transform mushroom = Enemy("Mushroom"), body = p.Barty.transform.parent;
			float bonus = Bonus(p);
			if (charged == 1) Swipe(p, mushroom, 0, 0.6f, 0, -200);
			// The bonus is 0 for the plain run and 50 for the charged one.
			Assert.Equal(50 * charged, Bonus(p) - bonus, 0.01);
			// 120 frames are two seconds at the sixty a second these loops count by. The highest y
			// is kept.
			for (int i = 0; i < 120; i++) { Engine.Frame(); top[charged] = Math.Max(top[charged], body.position.y); }
		}
		Assert.True(top[0] > 1.5f);
		Assert.True(top[1] > top[0] + 3);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void CrocWokenByTapEatsBarty()
	{
		var p = Start(1, 9);
		Beat(p, () => Enemy("Croc") && Enemy("Croc").position.x < 10);
		Transform croc = Enemy("Croc");
		float bonus = Bonus(p);
		Tap(p, croc, 0, 0.3f);
		// The waking tap turns off the croc's stone step collider.
		Assert.False(croc.Find("CrocBody/StoneStep").GetComponent<Collider>().enabled);
		Beat(p, () => croc.position.x < -20);
		Assert.Equal(100 - p.Barty.damage, p.Barty.stamina, 0.1);
		Assert.Equal(0, Bonus(p) - bonus, 0.01);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void AwakeCrocSleepsAfterThreeTaps()
	{
		var p = Start(12, 9, true);
		Beat(p, () => p.Tutor.isTuting);
		p.Wait(1.2f);
		Assert.Equal("AWAKEN CROCODILE", p.Tutor.enemyTypeLabel.GetComponent<UILabel>().text);
		Transform croc = Enemy("AwakeCroc");
		Collider step = croc.Find("CrocBody/StoneStep").GetComponent<Collider>();
		for (int tap = 1; tap <= 3; tap++)
		{
			// Until the third tap the tutorial holds and the step stays off. Only after it do both
			// change.
			Assert.True(p.Tutor.isTuting && !step.enabled, "resumed or asleep before tap " + tap);
			Tap(p, croc, 0, 0.3f);
		}
		Assert.True(!p.Tutor.isTuting && step.enabled);
		float bonus = Bonus(p);
		Beat(p, () => croc.position.x < -20);
		Assert.Equal(50, Bonus(p) - bonus, 0.01);
		Assert.Equal(100, p.Barty.stamina);
		Assert.Equal(0, Engine.Errors);
	}

	[Fact]
	public void RockTakesAHitPoint()
	{
		var p = new Play().Run();
		for (int i = 0; i < 5; i++) p.Press("GodMode");
		GameObject rock = p.Get("Rock");
		// Forty seconds for the rock to take Barty down to one hit point, after which the rock is
		// gone.
		Assert.True(p.Until(() => p.Barty.hp == 1, 40));
		Assert.False(rock);
		Assert.Equal(0, Engine.Errors);
	}
}
