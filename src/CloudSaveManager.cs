using System;
using System.Collections;
using System.Text;
using UnityEngine;

// Cloud save: every stored key of AppData.Keys as "key\tvalue" lines (values URI-escaped) in one
// saved game. Loading writes them back and quits, so the game restarts on the loaded data.
public class CloudSaveManager : MonoBehaviour
{
	public static CloudSaveManager Instance { get; private set; }

	private const string SNAPSHOT = "save";

	private void Awake()
	{
		Instance = this;
		GooglePlaySavedGamesManager.ActionSnapshotLoaded += OnSnapshotLoaded;
	}

	public void Save(float delay)
	{
		StartCoroutine(AnimSave(delay));
	}

	private IEnumerator AnimSave(float delay)
	{
		yield return new WaitForSeconds(delay);

		AppData.LastSaved = TimeManager.CurrentTime;
		StringBuilder sb = new StringBuilder();
		foreach (string key in AppData.Keys)
		{
			if (PlayerPrefs.HasKey(key))
				sb.Append(key).Append('\t').Append(Uri.EscapeDataString(UserDataManager.GetString(key))).Append('\n');
		}
		SA_Singleton<GooglePlaySavedGamesManager>.instance.SaveSnapshot(SNAPSHOT, sb.ToString());
	}

	public void Load()
	{
		SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSnapshot(SNAPSHOT);
	}

	private void OnSnapshotLoaded(GP_SnapshotResult result)
	{
		if (!result.IsSuccess)
		{
			UIMessage.Instance.ShowLocalizedText("cloud_not_found", 3f);
			return;
		}

		// Written past UserDataManager so no value-changed handler sees a string.
		foreach (string line in result.Data.Split('\n'))
		{
			string[] kv = line.Split('\t');
			if (kv.Length == 2)
				PlayerPrefs.SetString(kv[0], Uri.UnescapeDataString(kv[1]));
		}
		PlayerPrefs.Save();
		Application.Quit();
	}
}
