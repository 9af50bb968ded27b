// Stand-in for Unity's services and plain components: PlayerPrefs (in memory), Resources (the
// game's art is missing, so every load is a blank placeholder named after its path), Application
// (scene loading goes through UnityHost), Debug (prints to the console), Renderer, Material,
// SpriteRenderer, Sprite, AudioClip, AudioSource (records what it plays; no sound), Canvas and the
// UI widgets Text, Image and Slider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key) { return GetInt (key, 0); }
		public static int GetInt (string key, int defaultValue) { return values.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat (string key) { return GetFloat (key, 0); }
		public static float GetFloat (string key, float defaultValue) { return values.TryGetValue (key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString (string key) { return GetString (key, ""); }
		public static string GetString (string key, string defaultValue) { return values.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Resources
	{
		/// <summary>A Sprite (or other asset) named after the path; a GameObject is a prefab outside the scene with a Renderer.</summary>
		public static T Load<T> (string path) where T : Object
		{
			if (typeof (T) == typeof (GameObject) || typeof (T) == typeof (Object)) return (T)(Object)Prefab (path);
			T asset = (T)Activator.CreateInstance (typeof (T));
			asset.name = path;
			return asset;
		}

		public static Object Load (string path) { return Prefab (path); }

		private static GameObject Prefab (string path)
		{
			GameObject prefab = new GameObject (path.Substring (path.LastIndexOf ('/') + 1));
			UnityHost.Unregister (prefab);
			prefab.Attach (new Renderer ());
			return prefab;
		}
	}

	public enum LogType { Error, Log }

	public static class Application
	{
		public delegate void LogCallback (string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static string loadedLevelName = "";
		public static bool quitRequested;

		/// <summary>The scene is replaced at the end of this frame.</summary>
		public static void LoadLevel (string name)
		{
			loadedLevelName = name;
			UnityHost.pendingScene = name;
		}

		public static void Quit () { quitRequested = true; }

		internal static void Log (string message, LogType type)
		{
			Console.WriteLine ((type == LogType.Error ? "[error] " : "[log] ") + message);
			logMessageReceived?.Invoke (message, "", type);
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Application.Log (message + "", LogType.Log); }
		public static void LogError (object message) { Application.Log (message + "", LogType.Error); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		private Material materialValue;

		public Material material {
			get { return materialValue ?? (materialValue = new Material ()); }
			set { materialValue = value; }
		}

		internal void CopyMaterial ()
		{
			if (materialValue != null) materialValue = new Material { color = materialValue.color, name = materialValue.name };
		}
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		/// <summary>What the last one-shot played, and how many there were: the stand-in makes no sound.</summary>
		public AudioClip lastOneShot;
		public float lastOneShotVolume;
		public int oneShotCount;

		public void PlayOneShot (AudioClip clip, float volumeScale)
		{
			lastOneShot = clip;
			lastOneShotVolume = volumeScale;
			oneShotCount++;
		}

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}
