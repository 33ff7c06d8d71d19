// What the typed commands act through (the tests reuse it): the mouse and touches, button presses, and the state as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Each action writes the fake Input fields (mousePosition, mouseHeld, touches) and then calls
/// Engine.Frame, so the scene's scripts read that input in the frame that follows. Each method
/// returns a line of text saying what was done, or an error text in place of acting.
/// </summary>
public class Driver
{
	public int SwipeFrames = 6;        // frames a swipe's drag lasts (0.1 s)
	public float SwipeLength = 200;    // pixels, for a swipe aimed at an object

	public void Wait(float seconds) { Engine.Run(seconds); }

	// ---- the mouse: press, hold or drag over a few frames, release ----
	public string Tap(float x, float y)
	{
		// The button is held down across two frames and released in a third, so a script that
		// polls the mouse sees it down for at least one whole frame before the frame in which it
		// goes up.
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseHeld = true;
		Engine.Frame();
		Engine.Frame();
		Input.mouseHeld = false;
		Engine.Frame();
		return "tap at " + Point(x, y);
	}

	public string Swipe(float x1, float y1, float x2, float y2)
	{
		// The press takes one frame at the start point before any movement. SwipeFrames frames
		// then move it, and one more frame releases it at the end point: SwipeFrames + 2 frames in
		// all, 8 with the default of 6.
		Input.mousePosition = new Vector3(x1, y1, 0);
		Input.mouseHeld = true;
		Engine.Frame();
		for (int i = 1; i <= SwipeFrames; i++)
		{
			// With six frames t runs 1/6, 2/6 ... 1, so the last position is exactly the end
			// point; from (100, 100) to (100, 300) the y values go 133.33, 166.67 ... 300. The
			// float cast matters, since integer division would give 0 on every step but the last.
			// With SwipeFrames at 0 the loop is skipped and the release happens at the start
			// point.
			float t = (float)i / SwipeFrames;
			Input.mousePosition = new Vector3(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t, 0);
			Engine.Frame();
		}
		Input.mouseHeld = false;
		Engine.Frame();
		return "swipe from " + Point(x1, y1) + " to " + Point(x2, y2);
	}

	// ---- touches: Began, Moved..., Ended ----
	public string Touch(float x, float y)
	{
		// Began and Ended each take their own frame, with no Moved frame between them. The array
		// is then emptied without a frame, so the next frame that runs sees no touch at all.
		Touches(TouchPhase.Began, x, y, 0, 0);
		Touches(TouchPhase.Ended, x, y, 0, 0);
		Input.touches = new Touch[0];
		return "touch at " + Point(x, y);
	}

	public string TouchSwipe(float x1, float y1, float x2, float y2)
	{
		Touches(TouchPhase.Began, x1, y1, 0, 0);
		float px = x1, py = y1;
		for (int i = 1; i <= SwipeFrames; i++)
		{
			// Positions follow the same linear steps as Swipe, and each Moved touch carries the
			// step from the previous point as its delta; a 200-pixel swipe over 6 frames gives
			// deltas of about 33.33 each.
			float t = (float)i / SwipeFrames, x = x1 + (x2 - x1) * t, y = y1 + (y2 - y1) * t;
			Touches(TouchPhase.Moved, x, y, x - px, y - py);
			px = x;
			py = y;
		}
		// The Ended touch sits on the end point with a zero delta, because the last Moved touch
		// has already reached it.
		Touches(TouchPhase.Ended, x2, y2, 0, 0);
		Input.touches = new Touch[0];
		return "touch swipe from " + Point(x1, y1) + " to " + Point(x2, y2);
	}

	static void Touches(TouchPhase phase, float x, float y, float dx, float dy)
	{
		// The whole array is replaced each time, so only one finger, id 0, is ever down, and the
		// previous frame's touch is gone.
		Input.touches = new[] { new Touch { fingerId = 0, phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) } };
		Engine.Frame();
	}

	// ---- aimed at a named object (the one on screen nearest Barty, if several) ----
	public string TapObject(string name, bool touch = false)
	{
		Vector3? p = ScreenPoint(name, out string error);
		// When no point is found, the error text from ScreenPoint is returned in place of the
		// action's text and no input is sent.
		if (p == null) return error;
		return (touch ? Touch(p.Value.x, p.Value.y) : Tap(p.Value.x, p.Value.y)) + " (" + name + ")";
	}

	public string SwipeObject(string name, string direction, bool touch = false)
	{
		Vector3 d;
		// The direction is checked case-insensitively before the object is looked up, so "Up"
		// works and a bad direction returns its message without searching the scene. The offset is
		// in screen pixels: "up" from (400, 300) ends at (400, 500) with SwipeLength 200.
		switch (direction.ToLowerInvariant())
		{
			case "up": d = new Vector3(0, SwipeLength, 0); break;
			case "down": d = new Vector3(0, -SwipeLength, 0); break;
			case "left": d = new Vector3(-SwipeLength, 0, 0); break;
			case "right": d = new Vector3(SwipeLength, 0, 0); break;
			default: return "direction is up, down, left or right";
		}
		Vector3? p = ScreenPoint(name, out string error);
		if (p == null) return error;
		Vector3 a = p.Value, b = a + d;
		return (touch ? TouchSwipe(a.x, a.y, b.x, b.y) : Swipe(a.x, a.y, b.x, b.y)) + " (" + name + " " + direction + ")";
	}

	/// <summary>
	/// Every active object with the name is projected through the main camera at its aim point. Of
	/// those whose point falls within the screen bounds, edges included, the one with the smallest
	/// screen x wins. The error for an off-screen object quotes the world x of the first match in
	/// scene order, not a screen point.
	/// </summary>
	public Vector3? ScreenPoint(string name, out string error)
	{
		error = null;
		Camera cam = Camera.main;
		if (!cam) { error = "no main camera"; return null; }
		var found = Named(name).Select(g => (g, p: cam.WorldToScreenPoint(AimPoint(g)))).ToArray();
		if (found.Length == 0) { error = "no active object named " + name; return null; }
		var shown = found.Where(f => f.p.x >= 0 && f.p.x <= Screen.width && f.p.y >= 0 && f.p.y <= Screen.height).OrderBy(f => f.p.x).ToArray();
		if (shown.Length == 0) { error = name + " is not on screen (at x " + Num(found[0].g.transform.position.x) + ")"; return null; }
		return shown[0].p;
	}

	// Where a click on the object lands: its own box, else the first tappable box under it, else its position.
	static Vector3 AimPoint(GameObject go)
	{
		// The fallback order matters: the object's own box first, then a child box on
		// Levels.Tappable or layer 16, then any child box. The aim is offset by the box centre
		// scaled by the world scale: a box at (2, 0) with scale 2 and centre (0, 0.75) aims at (2,
		// 1.5).
		BoxCollider box = go.GetComponent<BoxCollider>()
			?? go.GetComponentsInChildren<BoxCollider>().FirstOrDefault(b => b.gameObject.layer == Levels.Tappable || b.gameObject.layer == 16)
			?? go.GetComponentInChildren<BoxCollider>();
		if (box == null) return go.transform.position;
		return box.transform.position + Vector3.Scale(box.transform.lossyScale, box.center);
	}

	// ---- buttons ----
	public string Press(string name)
	{
		Engine.Frame();   // a click comes in a frame, after the scene's scripts have started
		// With several matches, the first in scene order is pressed, whether or not it is on
		// screen.
		GameObject button = Named(name).FirstOrDefault();
		if (!button) return "no active button named " + name;
		Collider col = button.GetComponent<Collider>();
		// Only a collider that exists and is disabled stops the press; a button without any
		// collider is still pressed.
		if (col != null && !col.enabled) return name + " cannot be pressed now (its collider is off)";
		// OnClick goes to every component on the button, and when none handles it nothing happens
		// and no error is raised. The frame that follows lets whatever the click started run
		// before the text is returned.
		button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Engine.Frame();
		return "pressed " + name;
	}

	// ---- finding things in the live scene ----
	public static IEnumerable<GameObject> All()
	{
		// Walks the hierarchy depth first with an explicit stack. Roots and children are pushed in
		// reverse so that they pop in their scene order. An inactive object is skipped along with
		// its whole subtree, because its children are never pushed. The walk is lazy, so each
		// enumeration reads the scene as it is at that moment.
		var stack = new Stack<Transform>(Engine.Roots.Select(r => r.transform).Reverse());
		while (stack.Count > 0)
		{
			Transform t = stack.Pop();
			if (!t.gameObject.activeInHierarchy) continue;
			yield return t.gameObject;
			foreach (Transform child in t.Cast<Transform>().Reverse()) stack.Push(child);
		}
	}

	public static IEnumerable<GameObject> Named(string name)
	{
		// The "(Clone)" form lets a prefab's base name find its instances: "monkey" matches both
		// "Monkey" and "Monkey(Clone)".
		return All().Where(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase)
			|| string.Equals(g.name, name + "(Clone)", StringComparison.OrdinalIgnoreCase));
	}

	public static T Find<T>() where T : Component
	{
		// Returns the first component of type T in scene order on an active object, or null when
		// no active object has one.
		return All().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	// ---- the state as text ----
	public string Show()
	{
		var s = new StringBuilder();
		// The report starts with the level index and the game time. A part chosen by level
		// follows: 0 loading, 1 menu, 4 the run, and nothing for the other levels. Sound, two
		// saved counters and the engine's error count come last.
		s.Append("level " + Application.loadedLevel + ", " + Num(Time.time) + " s");
		switch (Application.loadedLevel)
		{
			case 0:
				var load = Find<LoadCtrl>();
				if (load) s.Append(" | loading: progress " + Num(load.progressBar.GetComponent<UIProgressBar>().value)
					+ ", background " + string.Join(",", load.backgroundImg.Where(b => b.activeSelf).Select(b => b.name)));
				break;
			case 1:
				var menu = Find<MainMenuCtrl>();
				if (menu) s.Append(" | main menu: \"" + menu.tutLabel.GetComponent<UILabel>().text + "\""
					+ (Find<Preloading>() ? ", preloading" : "") + (GameObject.Find("UI Root/MainMenu").GetComponent<Animator>().GetBool("MoveIn") ? ", moved in" : ""));
				break;
			case 4:
				ShowRun(s);
				break;
		}
		// Sound counts as on whenever the listener volume is above 0.
		s.Append(" | sound " + (AudioListener.volume > 0 ? "on" : "off") + " | CurrentGold " + PlayerPrefs.GetInt("CurrentGold")
			+ " | devilFruits " + PlayerPrefs.GetInt("devilFruits") + "\nerrors: " + Engine.Errors);
		return s.ToString();
	}

	void ShowRun(StringBuilder s)
	{
		GameObject game = GameObject.FindGameObjectWithTag("GameController"), player = GameObject.FindGameObjectWithTag("Player");
		// Unless both the tagged game controller and the player are found, nothing about the run
		// is added.
		if (!game || !player) return;
		var gc = game.GetComponent<GameCtrl>();
		var barty = player.GetComponent<BartyCtrl>();
		var powers = player.GetComponent<BartyPowerUpCtrl>();
		// Points are rounded to whole numbers before formatting, and timeScale keeps three
		// decimals where Num keeps two. The low-stamina flag reads whether the effect object under
		// the player is active, and the water flag whether the shadow's alpha is exactly 0.
		s.Append(" | points " + Num(Mathf.Round(gc.points)) + " | dist " + Num(gc.dist) + " | gold " + gc.goldCount
			+ " | stamina " + Num(barty.stamina) + " (hp " + barty.hp + ") | combo " + gc.combo + "\nspeed x" + Num(gc.diffFactor) + ", pauseSpeed " + Num(gc.pauseSpeed)
			+ ", timeScale " + Time.timeScale.ToString("0.###", CultureInfo.InvariantCulture) + (barty.isGameOver ? ", GAME OVER" : "")
			+ (barty.transform.Find("CFXM2_BloodHeavy").gameObject.activeSelf ? ", LOW STAMINA" : "")
			+ (barty.transform.parent.Find("shadow").GetComponent<SpriteRenderer>().color.a == 0 ? ", over water (shadow hidden)" : "")
			+ (Camera.main && !Camera.main.GetComponent<MouseCtrl>().canInput ? ", input off" : "") + " | Barty y " + Num(barty.transform.parent.position.y));
		var on = new List<string>();
		if (powers.isShieldOn) on.Add("shield");
		if (powers.isHeadRamOn) on.Add("head ram");
		if (powers.isCoinMagnetOn) on.Add("coin magnet");
		if (on.Count > 0) s.Append(" | power-ups: " + string.Join(", ", on));
		var combo = gc.comboLabel.GetComponent<UILabel>();
		// The combo label is listed only while it is visible and has text, with its line breaks
		// flattened so that the report keeps one topic per line.
		if (combo.alpha > 0 && combo.text != "") s.Append(" | combo label \"" + combo.text.Replace("\n", " ") + "\"");

		GameObject tutor = GameObject.FindGameObjectWithTag("tutorial");
		var td = tutor ? tutor.GetComponent<TutorialDetectCtrl>() : null;
		// The tutorial's three labels are listed only while its main label is active in the
		// hierarchy, and its state is added only while isTuting is set.
		if (td && td.label.activeInHierarchy)
			s.Append("\ntutorial" + (td.isTuting ? " (" + td.state + ")" : "") + ": " + string.Join(" / ",
				new[] { td.newEnemyLabel, td.enemyTypeLabel, td.label }.Select(l => "\"" + l.GetComponent<UILabel>().text.Replace("\n", " ") + "\"")));

		var open = new List<string>();
		Transform ui = gc.uiRoot.transform;
		// A panel is listed when its container under the UI root is active; several can be listed
		// at once, separated by bars.
		if (ui.Find("ShopContainer").gameObject.activeSelf) open.Add(Shop(ui.Find("ShopContainer/Shop Panel")));
		if (ui.Find("PauseContainer").gameObject.activeSelf)
			open.Add("pause (tutorial " + (ui.Find("PauseContainer/Pause Panel/Tutorial off").GetComponent<UISprite>().enabled ? "off" : "on") + ")");
		if (ui.Find("ReviveContainer").gameObject.activeSelf)
		{
			Transform panel = ui.Find("ReviveContainer/Revive Panel");
			open.Add("revive (fruit " + panel.Find("FruitCount").GetComponent<UILabel>().text + ", cost " + panel.Find("ReviveCost").GetComponent<UILabel>().text
				+ (ui.Find("ReviveContainer/FreeReviveButton").gameObject.activeSelf ? ", free reward offered" : "") + ")");
		}
		if (open.Count > 0) s.Append("\nopen: " + string.Join(" | ", open));

		// Lists root objects on Levels.Tappable or layer 16 that carry the scenery mover and lie
		// between x -13 and 26. They are ordered left to right, each with its x and with the
		// "(Clone)" suffix dropped; the text gives Barty's x as -6 for comparison.
		var ahead = Engine.Roots.Where(r => r.activeSelf && (r.layer == Levels.Tappable || r.layer == 16) && r.GetComponent<Barty2DEnvMove_Ctrl>() && r.transform.position.x > -13 && r.transform.position.x < 26)
			.OrderBy(r => r.transform.position.x).Select(r => r.name.Replace("(Clone)", "") + " " + Num(r.transform.position.x)).ToArray();
		if (ahead.Length > 0) s.Append("\nahead (x; Barty at -6): " + string.Join(", ", ahead));
		// Takes each root's Ground or Water child and keeps those whose box, widened by 13 on each
		// side, covers x 0. A 40-wide ground centred at 30 reaches 30 - 20 - 13 = -3 and is kept,
		// while one centred at 40 reaches 7 and is not. The names listed are those of the roots,
		// in x order.
		var ground = Engine.Roots.Select(r => r.transform.Find("Ground") ?? r.transform.Find("Water")).Where(g => g != null && g.gameObject.activeInHierarchy)
			.Select(g => (g, box: g.GetComponent<BoxCollider>())).Where(x => Mathf.Abs(x.g.position.x - 0) < x.box.size.x / 2 + 13)
			.OrderBy(x => x.g.position.x).Select(x => x.g.root.name.Replace("(Clone)", "")).ToArray();
		GameObject sign = GameObject.Find("Forest/SignPost/Text");
		if (ground.Length > 0 || sign) s.Append("\nground: " + string.Join(", ", ground) + (sign ? " | sign post \"" + sign.GetComponent<TextMesh>().text + "\"" : ""));
	}

	static string Shop(Transform panel)
	{
		var s = new StringBuilder("shop (" + panel.Find("CurrentGold").GetComponent<UILabel>().text);
		// The first active child carrying a UIPanel is taken as the open tab's scroll view.
		Transform view = panel.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf && t.GetComponent<UIPanel>());
		if (view != null)
		{
			Vector3[] c = view.GetComponent<UIPanel>().worldCorners;
			// The midpoint of two opposite world corners is the view's centre, and the grid child
			// nearest it is the item in view. That item's Title, Description and Cost label texts
			// are joined.
			Vector3 centre = (c[0] + c[2]) * 0.5f;
			Transform item = view.Find("Grid").Cast<Transform>().OrderBy(t => (t.position - centre).sqrMagnitude).First();
			s.Append("; " + view.name + ", item " + string.Join(" / ", new[] { "Title", "Description", "Cost" }.Select(n => item.Find(n).GetComponent<UILabel>().text)));
		}
		// Each of the three action buttons that is active is added in brackets.
		foreach (string b in new[] { "Buy", "Upgraded", "Purchased" })
			if (panel.Find(b).gameObject.activeSelf) s.Append("; [" + b + "]");
		return s.Append(")").ToString();
	}

	/// <summary>
	/// Keeps up to two decimals and uses the invariant culture, so the separator is a point
	/// whatever the machine's locale: 3.14159 gives "3.14" and 2.0 gives "2".
	/// </summary>
	static string Num(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	static string Point(float x, float y) { return "(" + Num(x) + ", " + Num(y) + ")"; }
}
