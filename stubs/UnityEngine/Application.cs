// Stand-in for the Unity engine: Application, Debug, Handheld, AndroidJavaClass/Object and the platform enums.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = Hugarian
	}

	public static class Application
	{
		/// <summary>
		/// Always Android, and isMobilePlatform, isEditor and isPlaying are fixed too; Unity
		/// reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isMobilePlatform => true;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static SystemLanguage systemLanguage => EngineLoop.Language;
		public static NetworkReachability internetReachability => EngineLoop.Reachability;
		public static string persistentDataPath => EngineLoop.DataFolder;
		public static string temporaryCachePath => EngineLoop.DataFolder;
		/// <summary>
		/// Fixed at "1.0"; Unity returns the version set in the player settings.
		/// </summary>
		public static string version => "1.0";
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate { get; set; } = 30;
		public static bool runInBackground { get; set; }

		/// <summary>
		/// Only logs and sets the flag, where a Unity player would close.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); EngineLoop.QuitRequested = true; }
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		/// <summary>
		/// Only logs; Unity writes a PNG file.
		/// </summary>
		public static void CaptureScreenshot(string filename) => Debug.Log("CaptureScreenshot: " + filename);
		public static void CaptureScreenshot(string filename, int superSize) => CaptureScreenshot(filename);

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { scene = name };
			EngineLoop.loads.Add(op);
			return op;
		}
		public static void LoadLevel(string name) => LoadLevelAsync(name);
	}

	public static class Debug
	{
		public static void Log(object message) => EngineLoop.Log(message?.ToString() ?? "Null");
		public static void Log(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => EngineLoop.Log("Warning: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => EngineLoop.Log("Error: " + message);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => EngineLoop.Log("Exception: " + exception);
	}

	public static class Handheld
	{
		public static void Vibrate() => Debug.Log("Handheld.Vibrate");
	}

	// Java calls on the device: logged; results are default values.
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) => this.className = className;
		protected void Note(string method, object[] args) => Debug.Log("AndroidJava: " + className + "." + method + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")");
		public void Call(string methodName, params object[] args) => Note(methodName, args);
		public T Call<T>(string methodName, params object[] args) { Note(methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) => Note(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) { Note(methodName, args); return default(T); }
		public T GetStatic<T>(string fieldName) => default(T);
		/// <summary>
		/// Releases nothing; Unity frees the Java reference here.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
