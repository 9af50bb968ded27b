// Stand-in for Unity's value types and math, time, input, camera and physics (Vector3, Quaternion,
// Color, Mathf, Random, Time, Input, Touch, Camera, Ray, Physics.Raycast, Collider). Screen units
// are world units; the camera looks along +z. UnityHost sets the clock and the input state.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }

		public static float Distance (Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion (); } }
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3 (x, y, z) }; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color (1, 1, 1, 1); } }
	}

	public static class Mathf
	{
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static int Min (int a, int b) { return Math.Min (a, b); }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random ();

		/// <summary>The upper bound is excluded.</summary>
		public static int Range (int min, int max) { return generator.Next (min, max); }
	}

	public static class Time
	{
		/// <summary>Scaled seconds since the host's clock was reset.</summary>
		public static float time { get { return (float)UnityHost.time; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { None, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector3 position;
	}

	public static class Input
	{
		public static Touch[] touches { get { return UnityHost.touches; } }
		public static Vector3 mousePosition { get { return UnityHost.pointer; } }

		public static bool GetKey (KeyCode key) { return UnityHost.heldKeys.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return button == 0 && UnityHost.pressedThisFrame; }
		public static bool GetMouseButton (int button) { return button == 0 && UnityHost.pointerHeld; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && UnityHost.releasedThisFrame; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public class Camera : Behaviour
	{
		private static Camera mainCamera;

		public static Camera main { get { return mainCamera ?? (mainCamera = new Camera ()); } }

		/// <summary>A ray from far in front of the screen point, along +z.</summary>
		public Ray ScreenPointToRay (Vector3 position)
		{
			return new Ray (new Vector3 (position.x, position.y, -1000), new Vector3 (0, 0, 1));
		}

		public Vector3 ScreenToWorldPoint (Vector3 position) { return position; }
	}

	/// <summary>A box of `size` centred on its object; the only shape the stand-in's rays hit.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>Hits the nearest active collider whose box holds the ray's x and y.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit ();
			if (ray.direction.x == 0 && ray.direction.y == 0 && ray.direction.z == 0) return false;
			Collider nearest = null;
			foreach (Collider c in Object.FindObjectsOfType<Collider> ()) {
				Vector3 p = c.transform.position;
				if (!c.enabled || Math.Abs (ray.origin.x - p.x) > c.size.x / 2 || Math.Abs (ray.origin.y - p.y) > c.size.y / 2) continue;
				if (nearest == null || p.z < nearest.transform.position.z) nearest = c;
			}
			if (nearest == null) return false;
			hitInfo.transform = nearest.transform;
			return true;
		}
	}
}
