// Stand-in for the Android Native plug-in's Google Play games: sign-in succeeds (unless declined), scores and achievements
// kept in memory, saved games kept in savedgames.json in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnectionResult
{
	public bool IsSuccess;
	public int code;
}

public class GooglePlayConnection
{
	public static GPConnectionState state { get; private set; }
	public static event Action ActionPlayerConnected;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	// Set by the host (--signin no): the player declines the first sign-in; the next one succeeds.
	public static bool Declined;

	/// <summary>
	/// Finishes sign-in before returning and raises its events within the same call; the plug-in's
	/// connect signs in through Google Play services and reports the result later.
	/// </summary>
	public void connect()
	{
		bool ok = !Declined;
		Declined = false;
		if (ok)
			state = GPConnectionState.STATE_CONNECTED;
		Debug.Log(ok ? "GooglePlay connected" : "GooglePlay sign-in declined");
		if (ActionConnectionResultReceived != null)
			ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = ok, code = ok ? 0 : 13 });
		if (ok && ActionPlayerConnected != null)
			ActionPlayerConnected();
	}
}

public class GooglePlayManager
{
	public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
	public readonly HashSet<string> Achievements = new HashSet<string>();

	public void SubmitScoreById(string id, long score)
	{
		long best;
		if (!Scores.TryGetValue(id, out best) || score > best)
			Scores[id] = score;
		Debug.Log("GooglePlay score " + id + " = " + score);
	}

	public void UnlockAchievementById(string id)
	{
		Achievements.Add(id);
		Debug.Log("GooglePlay achievement " + id);
	}

	public void ShowLeaderBoardsUI() { Debug.Log("GooglePlay leaderboards: " + string.Join(", ", Scores)); }
	public void ShowAchievementsUI() { Debug.Log("GooglePlay achievements: " + string.Join(", ", Achievements)); }
}

public class GP_SnapshotResult
{
	public bool IsSuccess;
	public string Name;
	public string Data;
}

public class GooglePlaySavedGamesManager
{
	public static event Action<GP_SnapshotResult> ActionSnapshotSaved;
	public static event Action<GP_SnapshotResult> ActionSnapshotLoaded;

	static string FilePath { get { return Path.Combine(Application.persistentDataPath, "savedgames.json"); } }

	static Dictionary<string, string> ReadAll()
	{
		return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
	}

	public void ShowSavedGamesUI(string title, int maxSnapshots, bool allowAdd, bool allowDelete) { Debug.Log("GooglePlay saved games: " + string.Join(", ", ReadAll().Keys)); }

	/// <summary>
	/// Writes to a local file and always reports success; the plug-in keeps snapshots with Google
	/// Play saved games.
	/// </summary>
	public void SaveSnapshot(string name, string data)
	{
		var all = ReadAll();
		all[name] = data;
		File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
		Debug.Log("GooglePlay snapshot saved: " + name);
		if (ActionSnapshotSaved != null)
			ActionSnapshotSaved(new GP_SnapshotResult { IsSuccess = true, Name = name, Data = data });
	}

	public void LoadSnapshot(string name)
	{
		string data;
		bool found = ReadAll().TryGetValue(name, out data);
		Debug.Log("GooglePlay snapshot " + name + (found ? " loaded" : " not found"));
		if (ActionSnapshotLoaded != null)
			ActionSnapshotLoaded(new GP_SnapshotResult { IsSuccess = found, Name = name, Data = data });
	}
}
