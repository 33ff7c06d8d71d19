// The game as the example host starts it (level 0, then typed input through the host's Driver), for the tests.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each Play takes over the console and the engine's global state, which is why tests in the
/// assembly never run in parallel.
/// </summary>
public class Play : Driver
{
	readonly StringWriter log = new StringWriter();

	public Play(int seed = 1)
	{
		// Everything the game prints goes into Log, where the tests look for dialogs, purchases
		// and achievements.
		Console.SetOut(log);
		Engine.Reset();
		Levels.Register();
		// A fixed seed keeps module and power-up choices repeatable; the tests depend on
		// particular seeds.
		UnityEngine.Random.seed = seed;
		Application.LoadLevel(0);
		Engine.Frame();
	}

	// What the game and the service stand-ins printed so far.
	public string Log { get { return log.ToString(); } }

	// From the loading screen to the main menu.
	public Play Menu()
	{
		Assert.True(Until(() => Application.loadedLevel == 1, 3));
		return this;
	}

	// From the menu into the run, past ready/go (or to Barty's intro); with the tutorials off unless asked for.
	public Play Run(bool tutorial = false)
	{
		Menu();
		// The menu starts with tutorials on, so one press turns them off.
		if (!tutorial) Press("Tutorial");
		Press("Play");
		Assert.True(Until(() => Application.loadedLevel == 4 && (Game.pauseSpeed > 0 || Tutor.isTuting), 5));
		return this;
	}

	public GameCtrl Game { get { return Find<GameCtrl>(); } }
	public BartyCtrl Barty { get { return Find<BartyCtrl>(); } }
	public TutorialDetectCtrl Tutor { get { return Find<TutorialDetectCtrl>(); } }
	public GameObject Get(string name) { return Named(name).First(); }

	// Runs frames until the condition holds, for at most that many seconds; says whether it came.
	public bool Until(Func<bool> condition, float seconds = 60)
	{
		// Assumes 60 frames a second, so 3 seconds is 180 frames. The last check also counts a
		// condition met on the final frame.
		for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Frame();
		return condition();
	}
}
