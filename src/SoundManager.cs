/*
 * Loads the sound effects from Resources into a dictionary keyed by short names during Awake, and
 * plays them by name through NGUITools. Mute has no field of its own and is stored as
 * NGUITools.soundVolume. Vibrate triggers the handheld vibration only when Vibration is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
    public static SoundManager Instance { get; private set; }

    public const int Laugh = 12;

    public bool Mute {
        // Any volume other than exactly 0 reads as not muted, and setting Mute to false restores
        // full volume 1.
        get { return NGUITools.soundVolume == 0f; }
        set { NGUITools.soundVolume = value ? 0f : 1f; }
    }

    public bool Vibration { get; set; }

    private Dictionary<string, AudioClip> hashSound = new Dictionary<string, AudioClip>();

    public AudioClip Sound(string key) {
        // Unknown keys return null instead of throwing.
        if (!hashSound.ContainsKey(key)) {
            return null;
        }
        return hashSound[key];
    }

    void Awake() {
        Instance = this;

        Load();
    }

    public void Load() {
        LoadSound("date_change", "Sound/date_change");
        LoadSound("upgrade", "Sound/upgrade");
        LoadSound("heart_get", "Sound/heart_get");
        LoadSound("point_get", "Sound/point_get");

        LoadSound("puzzle_good", "Sound/Puzzle/puzzle_good");
        LoadSound("puzzle_error", "Sound/Puzzle/puzzle_error");

        LoadSound("dice", "Sound/dice");

        // This registers keys laugh00 through laugh11, each loaded from a two-digit clip path
        // under Sound/Laugh.
        for (int i = 0; i < Laugh; i++)
        {
            LoadSound(string.Format("laugh{0:00}", i), string.Format("Sound/Laugh/laugh{0:00}", i == 7 ? i : i + 1));
        }

        for (int i = 0; i < 5; i++)
        {
            // Keys skill0 to skill4 load clips skill1 to skill5.
            LoadSound(string.Format("skill{0}", i), string.Format("Sound/Skill/skill{0}", i + 1));
        }
    }

    public void LoadSound(string name, string path) {
        // Dictionary.Add throws on a repeated name, so each name can be registered only once. A
        // missing resource is stored as null.
        hashSound.Add(name, Resources.Load(path) as AudioClip);
    }

    public void Play(string name) {
        NGUITools.PlaySound(Sound(name));
    }

    public void Play(string key, int start, int end)
    {
        // key is a format string, and end is exclusive for integer Random.Range:
        // Play("laugh{0:00}", 0, 12) picks laugh00 through laugh11.
        Play(string.Format(key, Random.Range(start, end)));
    }

    public void Vibrate() {
        if (Vibration) {
            Handheld.Vibrate();
        }
    }
}
