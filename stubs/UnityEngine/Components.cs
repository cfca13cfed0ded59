// Stand-in for the Unity engine: built-in components as holders of state (Renderer, SpriteRenderer, Animator, AudioSource, Camera, CanvasGroup).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class Animator : Behaviour
	{
		[System.NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		public string state { get; private set; }

		public void Play(string stateName) => state = stateName;
		public void Play(string stateName, int layer) => state = stateName;
		public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
		public void CrossFade(string stateName, float transitionDuration) => state = stateName;
		public void CrossFade(string stateName, float transitionDuration, int layer) => state = stateName;
		/// <summary>
		/// A trigger stays set until ResetTrigger; Unity also clears it when a transition consumes
		/// it.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void ResetTrigger(string name) => parameters.Remove(name);
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
		public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop, playOnAwake = true;
		public float volume = 1f, pitch = 1f, time;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop or Pause, while Unity clears it when a non-looping clip
		/// ends.
		/// </summary>
		public void Play() { isPlaying = true; Debug.Log("AudioSource.Play " + name); }
		public void Stop() { isPlaying = false; Debug.Log("AudioSource.Stop " + name); }
		public void Pause() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	// An orthographic camera: world units across the screen height are 2 * orthographicSize.
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f, depth;
		public Color backgroundColor = Color.black;

		// The enabled camera tagged "MainCamera" (else any live camera); a default one is made if the scene has none.
		public static Camera main
		{
			// Unity instead returns null when no enabled camera is tagged MainCamera, and never
			// creates one.
			get
			{
				var cams = EngineLoop.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToList();
				Camera cam = cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
				if (cam == null)
				{
					cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
					cam.transform.position = new Vector3(0f, 0f, -10f);
				}
				return cam;
			}
		}

		/// <summary>
		/// Always the orthographic mapping, even when orthographic is false, and the camera's
		/// rotation is ignored.
		/// </summary>
		float Unit => 2f * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / Unit + Screen.width / 2f, (p.y - c.y) / Unit + Screen.height / 2f, p.z - c.z);
		}
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}
}
