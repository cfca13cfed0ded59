/*
 * Every typed getter and setter goes through Get and Set, which parse and write the PlayerPrefs
 * string. A missing key, or a string that does not convert, gives the default. Set also calls any
 * handlers registered for that key, so callers can react to changes. Named properties cover a few
 * fixed keys, and _Int and _Long give indexed access to keys built from a format pattern.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The save store over PlayerPrefs. Every value is kept as an invariant-culture string, so cloud
/// save can copy any key with GetString/SetString.
/// </summary>
public static class UserDataManager
{
	private const string KEY_UNIQUE_ID = "key_unique_id";
	private const string KEY_PLAY_TIME = "key_play_time";
	private const string KEY_BONUS_TIME = "key_bonus_time";
	private const string KEY_EVENT_START = "key_event_start";
	private const string KEY_LAST_TICK = "key_last_tick";

	private static Dictionary<string, Action<object>> handlers = new Dictionary<string, Action<object>>();

	public static void AddValueChangedHandler(string key, Action<object> handler)
	{
		Action<object> h;
		handlers.TryGetValue(key, out h);
		// Delegates combine, so a handler added twice runs twice. h is null for a new key, and
		// null + handler is just handler.
		handlers[key] = h + handler;
	}

	public static void RemoveValueChangedHandler(string key, Action<object> handler)
	{
		Action<object> h;
		if (handlers.TryGetValue(key, out h))
			handlers[key] = h - handler;
	}

	private static T Get<T>(string key, T def)
	{
		if (!PlayerPrefs.HasKey(key))
			return def;
		try
		{
			// e.g. the stored string "1.5" read as an int throws here and gives the default.
			return (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
			return def;
		}
	}

	// Handlers get the value boxed as its own type (int, long, double, bool, string).
	private static void Set<T>(string key, T value)
	{
		// The value is written before handlers run, so a handler that reads the key sees the new
		// value.
		PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
		Action<object> h;
		if (handlers.TryGetValue(key, out h) && h != null)
			h(value);
	}

	public static int GetInt(string key, int def = 0) { return Get(key, def); }
	public static void SetInt(string key, int value) { Set(key, value); }
	public static long GetLong(string key, long def = 0) { return Get(key, def); }
	public static void SetLong(string key, long value) { Set(key, value); }
	public static double GetDouble(string key, double def = 0) { return Get(key, def); }
	public static void SetDouble(string key, double value) { Set(key, value); }
	public static bool GetBool(string key, bool def = false) { return Get(key, def); }
	public static void SetBool(string key, bool value) { Set(key, value); }
	public static string GetString(string key, string def = "") { return Get(key, def); }
	public static void SetString(string key, string value) { Set(key, value); }

	public static string GetUniqueID()
	{
		string id = GetString(KEY_UNIQUE_ID);
		// An empty stored ID counts as unset and gets a fresh GUID, saved so that later calls
		// return the same one.
		if (id == "")
			SetString(KEY_UNIQUE_ID, id = Guid.NewGuid().ToString());
		return id;
	}

	// Seconds the game has run, over all sessions.
	public static long PlayTime
	{
		get { return GetLong(KEY_PLAY_TIME); }
		set { SetLong(KEY_PLAY_TIME, value); }
	}

	public static int SelectedGirl
	{
		get { return GetInt(AppData.KEY_LAST_GIRL); }
		set { SetInt(AppData.KEY_LAST_GIRL, value); }
	}

	public static long BonusTime
	{
		get { return GetLong(KEY_BONUS_TIME); }
		set { SetLong(KEY_BONUS_TIME, value); }
	}

	public static long EventTime
	{
		get { return GetLong(KEY_EVENT_START); }
		set { SetLong(KEY_EVENT_START, value); }
	}

	// The clock's last tick (UIBonus keeps its own time of the last collection).
	public static long LastPlayedTime
	{
		get { return GetLong(KEY_LAST_TICK); }
		set { SetLong(KEY_LAST_TICK, value); }
	}

	/// <summary>
	/// An indexed view over int keys: the pattern is formatted with the index to name each key,
	/// e.g. "lv_{0}" with index 3 gives lv_3.
	/// </summary>
	public class _Int
	{
		private string pattern;

		public _Int(string pattern) { this.pattern = pattern; }

		public int this[int index]
		{
			get { return GetInt(string.Format(pattern, index)); }
			set { SetInt(string.Format(pattern, index), value); }
		}
	}

	/// <summary>
	/// The same as _Int, for long values.
	/// </summary>
	public class _Long
	{
		private string pattern;

		public _Long(string pattern) { this.pattern = pattern; }

		public long this[int index]
		{
			get { return GetLong(string.Format(pattern, index)); }
			set { SetLong(string.Format(pattern, index), value); }
		}
	}
}
