// Stand-in for NGUI's NGUITools: the sound volume (kept in PlayerPrefs "Sound") and played sounds, logged.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set { PlayerPrefs.SetFloat("Sound", value); }
	}

	public static void PlaySound(AudioClip clip)
	{
		if (clip != null && soundVolume > 0f)
			Debug.Log("Sound " + clip.name);
	}
}
