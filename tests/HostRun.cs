using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;

// One launch of the host: a session of the app with its own data folder and a command script.
public class HostRun
{
	public string Output;
	public Dictionary<string, string> Prefs = new Dictionary<string, string>();

	public static string NewData()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A data folder whose saved prefs hold these values (strings, as UserDataManager keeps them),
	// past the intro, so the next launch goes straight to Main.
	public static string Seed(params (string key, string value)[] values)
	{
		string dir = NewData();
		var prefs = new Dictionary<string, string> { ["key_tutorial_flag_3"] = "True" };
		foreach (var kv in values)
			prefs[kv.key] = kv.value;
		File.WriteAllText(Path.Combine(dir, "prefs.json"), JsonSerializer.Serialize(prefs));
		return dir;
	}

	public static HostRun Start(string data, params string[] commands) => StartWith("", data, commands);

	public static HostRun StartWith(string args, string data, params string[] commands)
	{
		var psi = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Host.dll")}\" --data \"{data}\" {args}")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		using (Process p = Process.Start(psi))
		{
			var output = p.StandardOutput.ReadToEndAsync();
			p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
			p.StandardInput.Close();
			if (!p.WaitForExit(120000))
				p.Kill();
			var run = new HostRun { Output = output.Result };
			string prefs = Path.Combine(data, "prefs.json");
			if (File.Exists(prefs))
				foreach (var kv in JsonDocument.Parse(File.ReadAllText(prefs)).RootElement.EnumerateObject())
					run.Prefs[kv.Name] = kv.Value.ToString();
			return run;
		}
	}

	// The intro played through to Main on a new data folder.
	public static readonly string[] Intro = Enumerable.Repeat(new[] { "click IntroPanel OnBtnSend", "wait 2" }, 10)
		.SelectMany(c => c).Prepend("wait 2").Append("wait 3").ToArray();

	public static string[] Script(params string[][] parts) => parts.SelectMany(p => p).ToArray();

	public double Pref(string key, double def = 0) => Prefs.TryGetValue(key, out string v) ? double.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : def;

	// What was printed up to the end of each `screen` command, a line array each.
	public string[][] Screens() => Output.Replace("\r", "").Split("end screen\n").SkipLast(1).Select(s => s.Split('\n')).ToArray();

	public static string TextIn(string[] screen, string path) => screen.Where(l => l.StartsWith("text " + path + ": ")).Select(l => l.Substring(path.Length + 7)).FirstOrDefault();

	// The text at path in the nth `screen`.
	public string Text(int n, string path) => TextIn(Screens()[n], path);

	// The lines of the last `screen` command.
	public string[] LastScreen()
	{
		string[] lines = Output.Split('\n');
		int end = Array.FindLastIndex(lines, l => l.StartsWith("end screen"));
		int start = Array.FindLastIndex(lines, end - 1, l => !(l.StartsWith("text ") || l.StartsWith("panel ") || l.StartsWith("popup ")));
		return lines.Skip(start + 1).Take(end - start - 1).ToArray();
	}

	public string Text(string path) => LastScreen().Where(l => l.StartsWith("text " + path + ": ")).Select(l => l.Substring(path.Length + 7).TrimEnd('\r')).FirstOrDefault();
}
