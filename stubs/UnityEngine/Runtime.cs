// Stand-in for Unity 4's runtime services (UnityEngine): Time, Application and level loading, PlayerPrefs, Random, Debug,
// Shader, audio, Animator, renderers and text. Nothing is drawn and no sound is heard; each keeps the state the scripts read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Runtime services keep only the state the scripts read. Time advances by a fixed 1/60 s per
	/// frame, level loads and animation events are queued to Engine, and audio plays nothing but
	/// tracks how long a clip would last.
	/// </summary>
	public static class Time
	{
		public const float Step = 1 / 60f;
		internal static double timeD, unscaled;
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return Step; } }
		public static float time { get { return (float)timeD; } }
		public static float unscaledTime { get { return (float)unscaled; } }
		/// <summary>
		/// Unlike Unity's wall clock, this counts frames at 1/60 s each and ignores real time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = Step * timeScale;
			timeD += deltaTime;
			unscaled += Step;
		}
		internal static void Restart() { timeD = unscaled = 0; frameCount = 0; timeScale = 1; deltaTime = 0; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int level;
		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation { get; set; } = true;

		// Progress rises to 0.9 over a few frames; the level loads once activation is allowed.
		internal void Advance()
		{
			progress = Math.Min(0.9f, progress + 0.3f);
			if (progress < 0.9f || !allowSceneActivation) return;
			progress = 1;
			isDone = true;
			Engine.loads.Remove(this);
			Engine.pendingLevel = level;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation { level = index };
			Engine.loads.Add(op);
			return op;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		// As on a device, the prefs outlive the program: the host reads and writes them as "key=value" lines.
		public static void Load(string path)
		{
			foreach (string line in System.IO.File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				string value = line.Substring(eq + 1);
				// Any value that parses as an integer is read back as an int, so a string saved as
				// "12" comes back from GetString as the default after reloading.
				if (eq > 0) prefs[line.Remove(eq)] = int.TryParse(value, out int i) ? i : value;
			}
		}
		public static void Save(string path) { System.IO.File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int seed { set { rng = new System.Random(value); } }
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Engine.LogError(message?.ToString()); }
	}

	public static class Shader
	{
		public static void WarmupAllShaders() { }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute, loop;
		double playingUntil = -1;

		public bool isPlaying { get { return Time.unscaled < playingUntil; } }
		public void Play() { if (clip != null) playingUntil = loop ? double.MaxValue : Time.unscaled + clip.length; }
		public void Stop() { playingUntil = -1; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (clip != null) playingUntil = Math.Max(playingUntil, Time.unscaled + clip.length);
		}
		/// <summary>
		/// Does nothing, unlike Unity, which creates a temporary object to play the clip.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly List<(string parameter, float delay, string message)> events = new List<(string, float, string)>();

		// Host: as an animation event in the clip that a parameter starts, `message` is sent `delay` seconds after it is set true.
		public void AddEvent(string parameter, float delay, string message) { events.Add((parameter, delay, message)); }

		internal void Rebind() { parameters.Clear(); }   // a deactivated Animator starts afresh, as Unity 4 does
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			parameters[name] = value;
			if (value && !was) Started(name);
		}
		/// <summary>
		/// The trigger stays true until it is set false, while Unity resets a trigger once a
		/// transition uses it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; Started(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }

		void Started(string parameter)
		{
			foreach (var e in events.Where(e => e.parameter == parameter))
				Engine.timedMessages.Add((gameObject, e.message, Time.timeD + e.delay));
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}
	public class LineRenderer : Renderer
	{
		readonly Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
	public class GUIText : Behaviour
	{
		public int fontSize;
	}
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// Placeholder: the namespace exists for BartyFootStepCtrl's using; no Game Center here.
	public class GameCenterPlatform { }
}
