// The host: does Unity's part for the game. It starts the time server, registers the scenes and
// prefabs, loads "Intro" and runs frames on the commands it reads from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Seconds per simulated frame, so "wait" turns seconds into frames: "wait 1" gives 1 / 0.02 =
	/// 50 frames.
	/// </summary>
	const float FRAME = 0.02f;

	public static int Main(string[] args)
	{
		string data = "data";
		// Each flag reads the argument after it, so a flag given last with no value is skipped; an
		// unknown language name makes Enum.Parse throw before the game starts.
		for (int i = 0; i + 1 < args.Length; ++i)
			if (args[i] == "--data")
				data = args[i + 1];
			else if (args[i] == "--lang")
				EngineLoop.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1]);
			else if (args[i] == "--signin")
				GooglePlayConnection.Declined = args[i + 1] == "no";
			else if (args[i] == "--net")
				EngineLoop.Reachability = Network(args[i + 1]);
		Directory.CreateDirectory(data);
		// The folder is created first, then stored as a full path so later use of it does not
		// depend on the working directory.
		EngineLoop.DataFolder = Path.GetFullPath(data);
		EngineLoop.Log = s => Console.WriteLine("log: " + s);

		// The server's URL is stored on Scenes before the scenes are registered and "Intro" is
		// loaded.
		Scenes.TimeServerUrl = TimeServer.Start();
		Scenes.Register();
		EngineLoop.LoadScene("Intro");
		// One frame runs on "Intro" before any command is read.
		Frames(1);

		string line;
		// Reading ends when the game asks to quit, when input ends, or on a "quit" line; each path
		// still reaches Shutdown and "bye".
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with "#" are skipped, so a command file can hold
			// comments.
			if (a.Length == 0 || a[0].StartsWith("#"))
				continue;
			if (a[0] == "quit")
				break;
			try
			{
				Run(a);
			}
			catch (Exception e)
			{
				// Click calls methods through reflection, which wraps their exceptions, so the
				// inner exception is printed; a failing command is reported and the loop goes on.
				Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e));
			}
			// Flushing after every command lets a program reading the pipe see each reply at once.
			Console.Out.Flush();
		}
		EngineLoop.Shutdown();
		Console.WriteLine("bye");
		return 0;
	}

	static void Run(string[] a)
	{
		switch (a[0])
		{
			case "tap":
				// The count defaults to 1, and each tap takes two frames: "tap 3" runs 6 frames
				// unless a quit comes first.
				for (int i = 0, n = a.Length > 1 ? int.Parse(a[1]) : 1; i < n && !EngineLoop.QuitRequested; ++i)
				{
					Girl girl = GirlManager.Instance.Current;
					EngineLoop.SetTouch(new Vector2(Screen.width / 2, Screen.height / 2), TouchPhase.Began);
					if (girl != null)
						EngineLoop.Invoke(girl, "OnMouseDown", null);
					GamePanel.Instance.Touch();
					Frames(2);
				}
				break;
			case "swipe":
				Swipe();
				break;
			case "click":
				// Words after the method are joined back with spaces, so "click Canvas/x SetText
				// hello world" passes "hello world".
				Click(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null);
				Frames(1);
				break;
			case "back":
				EngineLoop.SetKeyDown(KeyCode.Escape);
				Frames(1);
				break;
			case "wait":
				// The input uses "." as the decimal point, and Math.Round rounds halves to even:
				// "wait 0.05" is 2.5 frames, which becomes 2.
				Frames((int)Math.Round(float.Parse(a[1], CultureInfo.InvariantCulture) / FRAME));
				break;
			case "pause":
				// The game is paused, the time server's offset moves forward, then the game
				// resumes, so it sees that much time pass while it was paused.
				EngineLoop.SendPause(true);
				TimeServer.Offset += long.Parse(a[1]);
				EngineLoop.SendPause(false);
				Frames(5);
				break;
			case "push":
				var extra = new Dictionary<string, object>();
				foreach (string kv in a.Skip(1))
				{
					int eq = kv.IndexOf('=');
					// Only the first '=' splits, so "a=b=c" gives key "a" and value "b=c".
					extra[kv.Substring(0, eq)] = kv.Substring(eq + 1);
				}
				OneSignal.Receive("push", extra);
				Frames(1);
				break;
			case "net":
				EngineLoop.Reachability = Network(a[1]);
				Frames(1);
				break;
			case "screen":
				Screen_();
				break;
			default:
				Console.WriteLine("error: unknown command " + a[0]);
				break;
		}
	}

	// The device's network: wifi, carrier (mobile data) or none.
	static NetworkReachability Network(string net)
	{
		if (net == "none")
			return NetworkReachability.NotReachable;
		// Any value other than "none" or "carrier" counts as wifi.
		return net == "carrier" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !EngineLoop.QuitRequested; ++i)
			EngineLoop.Frame();
	}

	// Drags the current girl up with the mouse, as a finger would.
	static void Swipe()
	{
		Girl girl = GirlManager.Instance.Current;
		// The halves are taken in integers before the conversion to float.
		float x = Screen.width / 2, y = Screen.height / 2;
		EngineLoop.SetTouch(new Vector2(x, y), TouchPhase.Began);
		EngineLoop.Invoke(girl.attack, "OnMouseDown", null);
		Frames(1);
		for (int i = 1; i <= 10; ++i)
		{
			// Ten steps of height / 20 each end half a screen above the start: with a height of
			// 800, y goes from 400 to 800.
			EngineLoop.SetTouch(new Vector2(x, y + i * Screen.height / 20), TouchPhase.Moved);
			EngineLoop.Invoke(girl.attack, "OnMouseDrag", null);
			Frames(1);
		}
		EngineLoop.Invoke(girl.attack, "OnMouseUp", null);
		Frames(2);
	}

	// Presses a button: the public method of a component on the active object at the path, or on
	// a root object that a button may target while it is inactive (a popup's Show).
	static void Click(string path, string method, string arg)
	{
		GameObject go = GameObject.Find(path);
		// A scene button may show a hidden popup or panel: its root is found inactive too.
		if (go == null && method == "Show")
			go = EngineLoop.SceneObjects().FirstOrDefault(o => o.transform.parent == null && o.name == path);
		if (go == null)
		{
			Console.WriteLine("error: no active object " + path);
			return;
		}
		foreach (Component c in go.GetComponents<Component>())
		{
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				ParameterInfo[] ps = m.GetParameters();
				// A method matches by name when its parameter count fits: none without an
				// argument, one with it, or, without an argument, a single optional parameter that
				// gets its default value.
				if (m.Name != method || ps.Length != (arg == null ? 0 : 1) && !(arg == null && ps.Length == 1 && ps[0].IsOptional))
					continue;
				object[] args = ps.Length == 0 ? null : new[] { arg == null ? ps[0].DefaultValue : Convert(arg, ps[0].ParameterType) };
				m.Invoke(c, args);
				return;
			}
		}
		// Without a matching method, a writable property is set when an argument is given;
		// otherwise a public UnityEvent field is fired.
		foreach (Component c in go.GetComponents<Component>())
		{
			PropertyInfo p = c.GetType().GetProperty(method);
			if (p != null && p.CanWrite && arg != null)
			{
				p.SetValue(c, Convert(arg, p.PropertyType));
				return;
			}
			if (c.GetType().GetField(method)?.GetValue(c) is UnityEngine.Events.UnityEvent e)
			{
				e.Invoke();
				return;
			}
		}
		Console.WriteLine("error: no method " + method + " on " + path);
	}

	static object Convert(string s, Type t)
	{
		if (t == typeof(string))
			return s;
		if (t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(long) || t == typeof(bool))
			return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		if (t.IsEnum)
			return Enum.Parse(t, s);
		// Any other type is looked up as a scene object by name, and then as that object's
		// component of the wanted type.
		GameObject go = EngineLoop.SceneObjects().FirstOrDefault(o => o.name == s);
		return t == typeof(GameObject) ? go : go.GetComponent(t);
	}

	// Prints every shown sprite (background, girls), the marks that are on, the visible panels and
	// popups, then every active Text with its path.
	static void Screen_()
	{
		// A badge, lock or off mark: a bare "img" object that is on.
		foreach (GameObject go in EngineLoop.SceneObjects())
			if (go.activeInHierarchy && go.name.StartsWith("img") && go.GetComponents<Component>().Length == 1)
				Console.WriteLine("mark " + PathOf(go.transform));
		foreach (GameObject go in EngineLoop.SceneObjects())
		{
			SpriteRenderer sr = go.activeInHierarchy ? go.GetComponent<SpriteRenderer>() : null;
			if (sr != null && sr.sprite != null)
				Console.WriteLine("sprite " + PathOf(go.transform) + ": " + sr.sprite.name);
		}
		foreach (GameObject go in EngineLoop.SceneObjects())
		{
			if (!go.activeInHierarchy)
				continue;
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is BasePanel && ((BasePanel)c).Visible)
					Console.WriteLine("panel " + go.name);
				else if (c is BasePopup && ((BasePopup)c).Visible)
					Console.WriteLine("popup " + go.name);
			}
		}
		foreach (GameObject go in EngineLoop.SceneObjects())
		{
			Text text = go.activeInHierarchy ? go.GetComponent<Text>() : null;
			if (text != null && !string.IsNullOrEmpty(text.text))
				Console.WriteLine("text " + PathOf(go.transform) + ": " + text.text.Replace("\n", "\\n"));
		}
		Console.WriteLine("end screen");
	}

	static string PathOf(Transform t)
	{
		// The path is built recursively from the root down, like "Canvas/Panel/txtName".
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
