// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, coroutines). Unity cannot run here: this keeps the scene
// graph, the script lifecycle and coroutines that the game's scripts rely on; UnityHost drives the
// frames. Written from the scripts' calls only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			bool aNull = ReferenceEquals (a, null) || a.destroyed;
			bool bNull = ReferenceEquals (b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode () { return base.GetHashCode (); }
		/// <summary>
		/// Gives the bare name, whereas Unity's ToString adds the type in parentheses after the
		/// name.
		/// </summary>
		public override string ToString () { return name; }

		internal Object CopyFields () { return (Object)MemberwiseClone (); }

		/// <summary>Takes effect at the end of the frame, as in Unity.</summary>
		public static void Destroy (Object obj)
		{
			if (obj) UnityHost.QueueDestroy (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.Root ().gameObject.keptOnLoad = true;
		}

		/// <summary>Clones a GameObject with its children and components into the scene.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned: any other Object fails this cast, while Unity also
			// clones a component's whole object and returns the copy of that component.
			GameObject source = (GameObject)original;
			GameObject clone = UnityHost.Clone (source, null);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.eulerAngles = rotation.eulerAngles;
			UnityHost.Activate (clone);
			return clone;
		}

		/// <summary>
		/// Only components are collected, so asking for GameObject finds nothing here, unlike
		/// Unity, which returns the active GameObjects.
		/// </summary>
		public static T[] FindObjectsOfType<T> () where T : Object
		{
			List<T> found = new List<T> ();
			foreach (GameObject go in UnityHost.SceneObjects ()) {
				if (!go.activeInHierarchy) continue;
				found.AddRange (go.GetComponents<T> ());
			}
			return found.ToArray ();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool keptOnLoad;
		internal bool activeSelfValue = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			transform.owner = this;
			UnityHost.Register (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool active { get { return activeSelfValue; } }

		public bool activeInHierarchy {
			get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (value == activeSelfValue) return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (!wasActive && activeInHierarchy) UnityHost.Activate (this);
			if (wasActive && !activeInHierarchy) UnityHost.Deactivate (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			Attach (component);
			if (component is Behaviour behaviour && activeInHierarchy) UnityHost.Wake (behaviour);
			return component;
		}

		internal void Attach (Component component)
		{
			component.owner = this;
			components.Add (component);
		}

		/// <summary>
		/// The Transform is not in the components list, so GetComponent&lt;Transform&gt;() gives
		/// null here, unlike Unity, which returns the object's transform.
		/// </summary>
		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T match) return match;
			return default (T);
		}

		public T[] GetComponents<T> ()
		{
			List<T> found = new List<T> ();
			foreach (Component c in components)
				if (c is T match) found.Add (match);
			return found.ToArray ();
		}

		/// <summary>Calls the named method on every script of this object, private ones too.</summary>
		public void SendMessage (string methodName)
		{
			bool received = false;
			foreach (Component c in components.ToArray ()) {
				MethodInfo method = UnityHost.FindMethod (c.GetType (), methodName);
				if (method == null) continue;
				received = true;
				UnityHost.Call (c, methodName);
			}
			if (!received) Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Active objects only; "A/B" names a child B of an object A.</summary>
		public static GameObject Find (string path)
		{
			string[] parts = path.Split ('/');
			foreach (GameObject go in UnityHost.SceneObjects ()) {
				if (go.name != parts [0]) continue;
				Transform t = parts.Length == 1 ? go.transform : go.transform.Find (path.Substring (parts [0].Length + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag)
		{
			GameObject[] found = FindGameObjectsWithTag (tag);
			return found.Length > 0 ? found [0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> found = new List<GameObject> ();
			foreach (GameObject go in UnityHost.SceneObjects ())
				if (go.tag == tag && go.activeInHierarchy) found.Add (go);
			return found.ToArray ();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public virtual Transform transform { get { return owner.transform; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public T[] GetComponents<T> () { return owner.GetComponents<T> (); }
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;
		internal bool awoken;
		internal bool started;

		/// <summary>Setting it runs OnEnable or OnDisable on an awake script of an active object.</summary>
		public bool enabled {
			get { return enabledValue; }
			set {
				if (value == enabledValue) return;
				enabledValue = value;
				if (awoken && !destroyed && owner != null && owner.activeInHierarchy)
					UnityHost.Call (this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public MonoBehaviour () { }

		public static void print (object message) { Debug.Log (message); }

		/// <summary>Runs the routine to its first yield at once; the host resumes it later.</summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine (this, routine);
			UnityHost.coroutines.Add (coroutine);
			coroutine.Step ();
			return coroutine;
		}

		public void StopCoroutine (Coroutine coroutine)
		{
			if (coroutine != null) coroutine.finished = true;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		private readonly IEnumerator routine;
		internal bool finished;
		internal int yieldedAtFrame;
		internal double resumeAtTime;
		internal Coroutine waitingFor;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready ()
		{
			if (yieldedAtFrame >= UnityHost.frameCount) return false;
			if (waitingFor != null) return waitingFor.finished;
			return UnityHost.time >= resumeAtTime;
		}

		internal void Step ()
		{
			if (!routine.MoveNext ()) {
				finished = true;
				return;
			}
			yieldedAtFrame = UnityHost.frameCount;
			// Only a Coroutine is waited for: a yielded IEnumerator is treated like null and
			// resumes next frame, unlike Unity, which runs it as a nested coroutine first.
			waitingFor = routine.Current as Coroutine;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAtTime = wait != null ? UnityHost.time + wait.seconds : 0;
		}
	}

	public class Transform : Component
	{
		private Transform parentValue;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		/// <summary>
		/// The angles are local and never combined with the parent's, while Unity's eulerAngles is
		/// the rotation in world space.
		/// </summary>
		public Vector3 eulerAngles;

		public override Transform transform { get { return this; } }
		public int childCount { get { return children.Count; } }

		/// <summary>World position: the parent's position plus the local one (no rotation or scale).</summary>
		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
			set { localPosition = parentValue == null ? value : value - parentValue.position; }
		}

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent {
			get { return parentValue; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentValue != null) parentValue.children.Remove (this);
			parentValue = newParent;
			if (newParent != null) newParent.children.Add (this);
			if (worldPositionStays) position = world;
		}

		public Transform GetChild (int index) { return children [index]; }

		/// <summary>Direct children by name, inactive ones too; "A/B" is a path.</summary>
		public Transform Find (string path)
		{
			Transform current = this;
			foreach (string part in path.Split ('/')) {
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.gameObject.name == part && !child.destroyed) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild (string path) { return Find (path); }

		public void Rotate (float x, float y, float z)
		{
			// The angles are just added together, which differs from Unity's Rotate in self space
			// whenever the object is already rotated on more than one axis.
			eulerAngles = eulerAngles + new Vector3 (x, y, z);
		}

		internal Transform Root ()
		{
			return parentValue == null ? this : parentValue.Root ();
		}
	}
}
