// Stand-in for the Unity engine: Input (set by EngineLoop for one frame), Touch, KeyCode, Time and Screen.
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>
	/// Simulates one frame of input set by the host, with a single touch that also drives mouse
	/// button 0. Keys clear at frame end, so GetKey is true only in that frame and GetKeyUp is
	/// never true, unlike Unity. Time advances a fixed 0.02 s per frame instead of real elapsed
	/// time.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> frameTouches = new List<Touch>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool down, held, up;

		public static Vector3 acceleration { get; internal set; }
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => frameTouches.Count;
		public static Touch[] touches => frameTouches.ToArray();
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool anyKeyDown => keys.Count > 0 || down;

		public static Touch GetTouch(int index) => frameTouches[index];
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && (down || held);
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => false;

		internal static void SetTouch(Vector2 pos, TouchPhase phase)
		{
			Vector2 last = mousePosition;
			frameTouches.Clear();
			frameTouches.Add(new Touch { position = pos, deltaPosition = phase == TouchPhase.Began ? Vector2.zero : pos - last, phase = phase, tapCount = 1, deltaTime = Time.deltaTime });
			mousePosition = pos;
			down = phase == TouchPhase.Began;
			held = phase == TouchPhase.Moved || phase == TouchPhase.Stationary;
			up = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
		}

		internal static void EndFrame()
		{
			frameTouches.Clear();
			keys.Clear();
			down = held = up = false;
		}
	}

	public static class Time
	{
		static double now;
		static readonly Stopwatch clock = Stopwatch.StartNew();
		public static float time => (float)now;
		public static float unscaledTime { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

		internal static void Advance()
		{
			unscaledDeltaTime = 0.02f;
			unscaledTime += 0.02f;
			deltaTime = 0.02f * timeScale;
			now += deltaTime;
			frameCount++;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;
	}
}
