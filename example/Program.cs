// The example host: registers the levels, loads level 0 and runs the frames, one typed command a line (standard input,
// or the file named on the command line). What the game logs prints as it comes; errors go to standard error.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Returned for any unknown command, or any known command whose arguments fit none of its
	/// forms.
	/// </summary>
	const string Usage = "usage: wait S | tap X Y | tap OBJ | swipe X1 Y1 X2 Y2 | swipe OBJ up|down|left|right | touch (as tap/swipe) | press BUTTON | show";

	public static int Main(string[] args)
	{
		Levels.Register();
		// A "--prefs FILE" pair is removed so that the first remaining argument, if any, names the
		// command file: {"--prefs", "p.txt", "run.txt"} leaves args {"run.txt"}.
		int at = Array.IndexOf(args, "--prefs");
		string prefsFile = at >= 0 ? args[at + 1] : null;
		if (at >= 0) args = args.Where((a, i) => i != at && i != at + 1).ToArray();
		if (File.Exists(prefsFile)) PlayerPrefs.Load(prefsFile);
		UnityEngine.Random.seed = 1;   // the same input gives the same run
		Application.LoadLevel(0);
		Engine.Frame();
		var driver = new Driver();
		// Commands read from a file or from redirected input are echoed with "> ", so the output
		// shows each command above its reply.
		bool echo = args.Length > 0 || Console.IsInputRedirected;
		using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
		{
			string line;
			while ((line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				if (echo) Console.WriteLine("> " + line);
				string reply = Execute(driver, line);
				if (reply != null) Console.WriteLine(reply);
			}
		}
		if (prefsFile != null) PlayerPrefs.Save(prefsFile);
		return 0;
	}

	public static string Execute(Driver driver, string line)
	{
		// Each word after the command becomes a number or NaN, and numbers holds only when all of
		// them parse, which includes having no arguments: "tap 10 20" gives n {10, 20}, while "tap
		// Coin" gives {NaN} and reaches TapObject.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] n = w.Skip(1).Select(Number).ToArray();
		bool numbers = n.All(v => !float.IsNaN(v));
		string rest = string.Join(" ", w.Skip(1));
		switch (w[0].ToLowerInvariant())
		{
			case "wait":
				if (n.Length != 1 || !numbers) break;
				driver.Wait(n[0]);
				return null;
			case "tap":
			case "swipe":
			case "touch":
				// tap accepts only the tap forms and swipe only the swipe forms; touch accepts
				// both and sends them to the Touch variants.
				bool touch = w[0].ToLowerInvariant() == "touch", tap = w[0].ToLowerInvariant() != "swipe", swipe = w[0].ToLowerInvariant() != "tap";
				if (tap && numbers && n.Length == 2) return touch ? driver.Touch(n[0], n[1]) : driver.Tap(n[0], n[1]);
				if (swipe && numbers && n.Length == 4) return touch ? driver.TouchSwipe(n[0], n[1], n[2], n[3]) : driver.Swipe(n[0], n[1], n[2], n[3]);
				if (tap && w.Length == 2 && !numbers) return driver.TapObject(w[1], touch);
				if (swipe && w.Length == 3 && float.IsNaN(n[0])) return driver.SwipeObject(w[1], w[2], touch);
				break;
			case "press":
				if (w.Length < 2) break;
				return driver.Press(rest);
			case "show":
				return driver.Show();
		}
		return Usage;
	}

	static float Number(string s)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN;
	}
}
