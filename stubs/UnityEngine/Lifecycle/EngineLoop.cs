// Stand-in for the Unity engine: the player loop (scenes, lifecycle messages, frames, coroutines, Destroy), driven by the host.
// Host API (not a Unity type): DataFolder, Log, RegisterScene, RegisterResource, CreatePrefab, LoadScene, Frame,
// SetTouch, SetKeyDown, Acceleration, SendPause, QuitRequested, Shutdown, SceneObjects, Invoke.
// Added for the host: Language (Application.systemLanguage, default English), Reachability
// (Application.internetReachability, default Wi-Fi). Objects created inside a scene's build() wake (Awake/OnEnable)
// only when build() returns, as when Unity loads a scene file; objects created outside a build wake at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs each host-called Frame in a fixed order: advance time, Start for unstarted behaviours,
	/// Update, due Invoke timers, ready coroutines, LateUpdate, end-of-frame coroutines, queued
	/// destroys, then pending scene loads, and finally clears input. Sync keeps each object's live
	/// flag and its Awake, OnEnable and OnDisable calls in step with whether it is active. Kill and
	/// End stop the object's coroutines and timers and send OnDestroy.
	/// </summary>
	public static class EngineLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool loading;
		static string dataFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "data");

		internal class Timer { public MonoBehaviour owner; public string method; public double left; public float rate; public int frame; }

		public static string DataFolder { get { return dataFolder; } set { dataFolder = value; PlayerPrefs.prefs = null; } }
		public static Action<string> Log = Console.WriteLine;
		public static SystemLanguage Language = SystemLanguage.English;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static Vector3 Acceleration { get { return Input.acceleration; } set { Input.acceleration = value; } }
		public static bool QuitRequested { get; internal set; }

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static void RegisterResource(string path, Object asset)
		{
			if (asset is GameObject g) SetAsset(g, true);
			resources[path] = asset;
		}

		public static GameObject CreatePrefab(string name) => new GameObject(name, true);

		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene not registered: " + name);
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.p == null && !g.ddol) DestroyNow(g);
			objects.RemoveAll(g => g.destroyed);
			loading = true;
			try { build(); }
			finally { loading = false; }
			Application.loadedLevelName = name;
			var fresh = new HashSet<GameObject>(objects.Where(g => g.pending));
			foreach (GameObject g in fresh) g.pending = false;
			foreach (GameObject g in fresh.ToList()) if (g.transform.p == null || !fresh.Contains(g.transform.p.go)) Sync(g);
		}

		public static void SetTouch(Vector2 pos, TouchPhase phase) => Input.SetTouch(pos, phase);
		public static void SetKeyDown(KeyCode key) => Input.keys.Add(key);

		public static void SendPause(bool paused)
		{
			foreach (MonoBehaviour m in Live(false)) Call(m, "OnApplicationPause", paused);
		}

		public static void Shutdown() => PlayerPrefs.Save();

		public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();

		public static object Invoke(Component c, string method, object[] args) => Call(c, method, args ?? new object[0]);

		/// <summary>
		/// FixedUpdate is never sent here, unlike Unity, which calls it on a fixed timestep.
		/// </summary>
		public static void Frame()
		{
			Time.Advance();
			for (int guard = 0; guard < 10; guard++)
			{
				var toStart = Live(true).Where(m => !m.started).ToList();
				if (toStart.Count == 0) break;
				foreach (MonoBehaviour m in toStart)
				{
					if (m.started || !m.isActiveAndEnabled || m.destroyed) continue;
					m.started = true;
					if (Call(m, "Start") is IEnumerator e) StartCoroutine(m, e, null);
				}
			}
			foreach (MonoBehaviour m in Live(true)) if (Runs(m)) Call(m, "Update");
			foreach (Timer t in invokes.ToArray())
			{
				if (t.frame >= Time.frameCount || !invokes.Contains(t)) continue;
				t.left -= Time.deltaTime;
				if (t.left > 1e-5) continue;
				if (t.rate < 0f) invokes.Remove(t); else t.left += t.rate;
				if (t.owner) Call(t.owner, t.method); else invokes.Remove(t);
			}
			foreach (Coroutine c in coroutines.ToArray()) if (!c.done && Ready(c)) Step(c);
			foreach (MonoBehaviour m in Live(true)) if (Runs(m)) Call(m, "LateUpdate");
			foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.wait is WaitForEndOfFrame) Step(c);
			foreach (var d in destroyQueue.ToArray())
				if (d.time <= Time.time) { destroyQueue.Remove(d); if (d.obj) DestroyNow(d.obj); }
			objects.RemoveAll(g => g.destroyed);
			foreach (AsyncOperation op in loads.ToArray())
			{
				op.progress = 0.9f;
				if (!op.allowSceneActivation) continue;
				loads.Remove(op);
				LoadScene(op.scene);
				op.progress = 1f;
				op.isDone = true;
			}
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour m) => m.started && m.isActiveAndEnabled && !m.destroyed;

		// Enabled behaviours (or all, when enabledOnly is false) on active scene objects, in scene order.
		static List<MonoBehaviour> Live(bool enabledOnly)
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (g.live)
					foreach (Component c in g.comps)
						if (c is MonoBehaviour m && (!enabledOnly || m.enabled)) list.Add(m);
			return list;
		}

		internal static void Register(GameObject g)
		{
			g.pending = loading;
			objects.Add(g);
		}

		internal static void SetAsset(GameObject g, bool asset)
		{
			g.asset = asset;
			if (asset) objects.Remove(g); else Register(g);
			foreach (Transform k in g.transform.kids.ToArray()) SetAsset(k.go, asset);
			Sync(g);
		}

		// Brings lifecycle state in line with whether the object is now active in the scene, children included.
		internal static void Sync(GameObject g)
		{
			bool want = !g.pending && !g.asset && !g.dying && g.activeInHierarchy;
			if (want != g.live)
			{
				g.live = want;
				foreach (Component c in g.comps.ToArray())
				{
					if (g.live != want) break;
					if (c is MonoBehaviour m && !m.destroyed) { if (want) Wake(m); else Sleep(m); }
				}
				if (!want) Stop(c => c.owner.go == g);
			}
			foreach (Transform k in g.transform.kids.ToArray()) Sync(k.go);
		}

		internal static void Wake(MonoBehaviour m)
		{
			if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
			if (m.go.live && m.enabled && !m.enabledCalled && !m.destroyed) { m.enabledCalled = true; Call(m, "OnEnable"); }
		}

		internal static void Sleep(MonoBehaviour m)
		{
			if (m.enabledCalled) { m.enabledCalled = false; Call(m, "OnDisable"); }
		}

		internal static void DestroyNow(Object o)
		{
			if (o is GameObject g)
			{
				Transform t = g.transform;
				Kill(g);
				if (t.p != null) { t.p.kids.Remove(t); t.p = null; }
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour m) End(m);
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			if (g.dying) return;
			g.dying = true;
			g.live = false;
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour m) End(m);
			foreach (Transform k in g.transform.kids.ToArray()) Kill(k.go);
			foreach (Component c in g.comps) c.destroyed = true;
			g.destroyed = true;
		}

		static void End(MonoBehaviour m)
		{
			Sleep(m);
			Stop(c => c.owner == m);
			invokes.RemoveAll(t => t.owner == m);
			if (m.awoken) Call(m, "OnDestroy");
		}

		// Message methods of any access, declared on the type or a base type; cached per type.
		internal static MethodInfo Find(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (methods.TryGetValue(key, out MethodInfo mi)) return mi;
			for (Type t = type; t != null && mi == null; t = t.BaseType)
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
			return methods[key] = mi;
		}
		internal static MethodInfo Find(Type type, string name, object arg)
		{
			return (arg != null ? Find(type, name, 1) : null) ?? Find(type, name, 0);
		}

		internal static object Call(Component c, string name, params object[] args)
		{
			MethodInfo mi = args.Length == 1 ? Find(c.GetType(), name, args[0]) : Find(c.GetType(), name, args.Length);
			if (mi == null) return null;
			if (mi.GetParameters().Length < args.Length) args = new object[0];
			try { return mi.Invoke(mi.IsStatic ? null : c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.go.live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, it = routine, method = method };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (match(c)) { c.done = true; coroutines.Remove(c); }
		}

		static bool Ready(Coroutine c)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame) return false;
			if (w is Coroutine sub) return sub.done;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
			if (c.frame >= Time.frameCount) return false;
			if (w is WaitForSeconds) { c.left -= Time.deltaTime; return c.left <= 1e-5; }
			return true;
		}

		static void Step(Coroutine c)
		{
			c.wait = null;
			bool more;
			try { more = c.it.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.done) return;
			if (!more)
			{
				c.done = true;
				coroutines.Remove(c);
				foreach (Coroutine parent in coroutines.ToArray()) if (parent.wait == c && !parent.done) Step(parent);
				return;
			}
			object y = c.it.Current;
			if (y is IEnumerator e2 && !(y is CustomYieldInstruction)) y = StartCoroutine(c.owner, e2, null);
			if (y is WaitForSeconds ws) c.left = ws.seconds;
			c.wait = y;
			c.frame = Time.frameCount;
		}
	}
}
