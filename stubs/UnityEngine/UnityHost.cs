// The host's part, which the Unity engine plays in a real build (not Unity API): it keeps the
// scene's objects, runs frames (Start before a script's first Update, Update, coroutines, then the
// end-of-frame destroys and scene load), keeps the clock, feeds touch, mouse and key input, and
// builds scenes through a loader hook that the example supplies.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class UnityHost
	{
		/// <summary>Builds the named scene's objects; called by LoadScene and at the end of a frame that asked for LoadLevel.</summary>
		public static Action<string> SceneLoader;

		private static readonly List<GameObject> objects = new List<GameObject> ();
		private static readonly List<Object> destroyQueue = new List<Object> ();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static int frameCount;
		internal static double time;
		internal static string pendingScene;
		private static bool loading;

		internal static Touch[] touches = new Touch[0];
		internal static Vector3 pointer;
		internal static bool pointerHeld, pressedThisFrame, releasedThisFrame;
		internal static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode> ();

		/// <summary>Runs one frame of dt unscaled seconds.</summary>
		public static void Frame (float dt = 1 / 60f)
		{
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			time += Time.deltaTime;
			foreach (Behaviour b in Behaviours ()) {
				if (b.awoken && b.enabled && !b.started && !b.destroyed && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (Behaviour b in Behaviours ())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call (b, "Update");
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.finished) continue;
				if (!c.owner || c.owner.gameObject == null || !c.owner.gameObject.activeInHierarchy) c.finished = true;
				else if (c.Ready ()) c.Step ();
			}
			coroutines.RemoveAll (c => c.finished);
			foreach (Object o in destroyQueue.ToArray ()) DestroyNow (o);
			destroyQueue.Clear ();
			if (pendingScene != null) LoadScene (pendingScene);
			pressedThisFrame = releasedThisFrame = false;
			if (touches.Length > 0)
				touches = touches [0].phase == TouchPhase.Ended ? new Touch[0] : new[] { new Touch { phase = TouchPhase.Stationary, position = pointer } };
		}

		/// <summary>Runs frames of dt until the given unscaled seconds have passed.</summary>
		public static void Run (float seconds, float dt = 1 / 60f)
		{
			for (float t = 0; t < seconds - dt / 2; t += dt) Frame (dt);
		}

		public static void FingerDown (float x, float y)
		{
			SetTouch (TouchPhase.Began, x, y);
			pointerHeld = pressedThisFrame = true;
		}

		public static void FingerMove (float x, float y) { SetTouch (TouchPhase.Moved, x, y); }

		public static void FingerUp ()
		{
			SetTouch (TouchPhase.Ended, pointer.x, pointer.y);
			pointerHeld = false;
			releasedThisFrame = true;
		}

		/// <summary>A mouse on a device with no touch screen: the pointer and button 0, never a touch.</summary>
		public static void Mouse (float x, float y, bool held)
		{
			pointer = new Vector3 (x, y, 0);
			pressedThisFrame = held && !pointerHeld;
			releasedThisFrame = pointerHeld && !held;
			pointerHeld = held;
		}

		private static void SetTouch (TouchPhase phase, float x, float y)
		{
			pointer = new Vector3 (x, y, 0);
			touches = new[] { new Touch { phase = phase, position = pointer } };
		}

		/// <summary>A finger down for one frame, then up for one.</summary>
		public static void Tap (float x, float y)
		{
			FingerDown (x, y);
			Frame ();
			FingerUp ();
			Frame ();
		}

		public static void HoldKey (KeyCode key) { heldKeys.Add (key); }
		public static void ReleaseKey (KeyCode key) { heldKeys.Remove (key); }

		/// <summary>Empties the scene (kept objects too), the coroutines, the clock and the input.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray ()) DestroyNow (go);
			objects.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			frameCount = 0;
			time = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			touches = new Touch[0];
			pointerHeld = pressedThisFrame = releasedThisFrame = false;
			heldKeys.Clear ();
			pendingScene = null;
			Application.loadedLevelName = "";
			Application.quitRequested = false;
		}

		/// <summary>Replaces the scene at once: all but DontDestroyOnLoad objects go, the loader builds the new one, then its scripts wake.</summary>
		public static void LoadScene (string name)
		{
			pendingScene = null;
			Application.loadedLevelName = name;
			foreach (GameObject go in objects.ToArray ())
				if (go.transform.parent == null && !go.keptOnLoad) DestroyNow (go);
			loading = true;
			try {
				SceneLoader?.Invoke (name);
			} finally {
				loading = false;
			}
			foreach (GameObject go in objects.ToArray ()) {
				if (!go.activeInHierarchy) continue;
				foreach (Behaviour b in go.GetComponents<Behaviour> ())
					if (!b.awoken) Wake (b);
			}
		}

		internal static List<GameObject> SceneObjects () { return objects; }
		internal static void Register (GameObject go) { objects.Add (go); }
		internal static void Unregister (GameObject go) { objects.Remove (go); }
		internal static void QueueDestroy (Object o) { destroyQueue.Add (o); }

		private static List<Behaviour> Behaviours ()
		{
			List<Behaviour> all = new List<Behaviour> ();
			foreach (GameObject go in objects) all.AddRange (go.GetComponents<Behaviour> ());
			return all;
		}

		private static void DestroyNow (Object o)
		{
			if (o.destroyed) return;
			if (o is Component component) {
				component.destroyed = true;
				component.gameObject.components.Remove (component);
				return;
			}
			GameObject go = (GameObject)o;
			go.transform.SetParent (null, false);
			DestroyTree (go);
		}

		private static void DestroyTree (GameObject go)
		{
			go.destroyed = go.transform.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			objects.Remove (go);
			foreach (Transform child in go.transform.children.ToArray ()) DestroyTree (child.gameObject);
		}

		/// <summary>Awake, then OnEnable when enabled; deferred while a scene is being built.</summary>
		internal static void Wake (Behaviour b)
		{
			if (loading) return;
			b.awoken = true;
			Call (b, "Awake");
			if (b.enabled && !b.destroyed) Call (b, "OnEnable");
		}

		/// <summary>The object became active in the hierarchy: wake or enable its scripts and its active children's.</summary>
		internal static void Activate (GameObject go)
		{
			if (loading || !go.activeInHierarchy) return;
			foreach (Behaviour b in go.GetComponents<Behaviour> ()) {
				if (!b.awoken) Wake (b);
				else if (b.enabled) Call (b, "OnEnable");
			}
			foreach (Transform child in go.transform.children.ToArray ())
				if (child.gameObject.activeSelf) Activate (child.gameObject);
		}

		/// <summary>The object left the hierarchy's active part: OnDisable, and its scripts' coroutines stop.</summary>
		internal static void Deactivate (GameObject go)
		{
			foreach (Behaviour b in go.GetComponents<Behaviour> ()) {
				if (b.awoken && b.enabled) Call (b, "OnDisable");
				foreach (Coroutine c in coroutines)
					if (c.owner == b) c.finished = true;
			}
			foreach (Transform child in go.transform.children.ToArray ())
				if (child.gameObject.activeSelf) Deactivate (child.gameObject);
		}

		/// <summary>Copies an object, its components and children; the copies are not awake yet.</summary>
		internal static GameObject Clone (GameObject source, Transform parent)
		{
			GameObject copy = new GameObject (source.name);
			copy.tag = source.tag;
			copy.activeSelfValue = source.activeSelf;
			copy.transform.SetParent (parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			foreach (Component c in source.components) {
				Component cc = (Component)c.CopyFields ();
				if (cc is Behaviour b) b.awoken = b.started = false;
				if (cc is Renderer r) r.CopyMaterial ();
				copy.Attach (cc);
			}
			foreach (Transform child in source.transform.children) Clone (child.gameObject, copy.transform);
			return copy;
		}

		internal static void Call (Component b, string methodName)
		{
			MethodInfo method = FindMethod (b.GetType (), methodName);
			if (method == null) return;
			try {
				method.Invoke (b, null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}

		/// <summary>A parameterless instance method of that name, private ones and base classes' too.</summary>
		internal static MethodInfo FindMethod (Type type, string methodName)
		{
			string key = type.FullName + "." + methodName;
			if (methods.TryGetValue (key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			methods [key] = found;
			return found;
		}
	}
}
