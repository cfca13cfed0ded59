// Stand-in for the Unity engine: PlayerPrefs, kept as a flat JSON object in EngineLoop.DataFolder/prefs.json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs;

		static string FilePath => Path.Combine(EngineLoop.DataFolder, "prefs.json");

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
						prefs[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
							: p.Value.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && p.Value.TryGetInt32(out int i) ? i : (object)p.Value.GetSingle();
				return prefs;
			}
		}

		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void SetFloat(string key, float value) => Prefs[key] = value;
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteKey(string key) => Prefs.Remove(key);
		public static void DeleteAll() => Prefs.Clear();

		public static void Save()
		{
			Directory.CreateDirectory(EngineLoop.DataFolder);
			using (var stream = File.Create(FilePath))
			using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				w.WriteStartObject();
				foreach (var p in Prefs)
				{
					if (p.Value is int i) w.WriteNumber(p.Key, i);
					else if (p.Value is float f)
					{
						string t = float.IsFinite(f) ? f.ToString("R", CultureInfo.InvariantCulture) : "0";
						w.WritePropertyName(p.Key);
						w.WriteRawValue(t.IndexOfAny(new[] { '.', 'E' }) < 0 ? t + ".0" : t);
					}
					else w.WriteString(p.Key, (string)p.Value);
				}
				w.WriteEndObject();
			}
		}
	}
}
