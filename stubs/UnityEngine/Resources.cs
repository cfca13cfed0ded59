// Stand-in for the Unity engine: Resources, WWW, AssetBundle, Caching and the asset types (Sprite, Texture2D, AudioClip).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// ReadPixels and Apply do nothing here, so the texture never holds pixels. Unity copies
		/// pixels from the screen and uploads them.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name }; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0 here; Unity gives the clip's length in seconds.
		/// </summary>
		public float length => 0f;
	}

	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// A registered asset, else a blank placeholder for art (Sprite, Texture2D, AudioClip); null for anything else.
		public static Object Load(string path, Type systemTypeInstance)
		{
			// For a path with no asset, Unity returns null. This stub instead hands back a shared
			// placeholder for the art types.
			if (EngineLoop.resources.TryGetValue(path, out Object o) && systemTypeInstance.IsInstanceOfType(o)) return o;
			Type t = systemTypeInstance;
			if (t == typeof(Object))
			{
				string p = path.ToLowerInvariant();
				t = p.Contains("prefab") ? null : p.Contains("sound") || p.Contains("audio") || p.Contains("music") || p.Contains("bgm") ? typeof(AudioClip) : typeof(Sprite);
			}
			else if (t == typeof(Texture)) t = typeof(Texture2D);
			if (t != typeof(Sprite) && t != typeof(Texture2D) && t != typeof(AudioClip)) return null;
			if (placeholders.TryGetValue((path, t), out o)) return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			o = t == typeof(Sprite) ? Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f))
				: t == typeof(Texture2D) ? new Texture2D(100, 100) : (Object)new AudioClip();
			o.name = name;
			return placeholders[(path, t)] = o;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	// Asset bundles are art: a downloaded bundle holds nothing.
	public class AssetBundle : Object
	{
		public Object mainAsset => null;
		public Object Load(string name) => null;
		public Object Load(string name, Type type) => null;
		public Object LoadAsset(string name) => null;
		public Object LoadAsset(string name, Type type) => null;
		public T LoadAsset<T>(string name) where T : Object { return null; }
		public Object[] LoadAllAssets() => new Object[0];
		public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
		public bool Contains(string name) => false;
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	// The cached versions are kept in the data folder, as a device keeps them between launches.
	public static class Caching
	{
		static string Store => Path.Combine(EngineLoop.DataFolder, "cache.txt");
		public static bool ready => true;
		public static bool enabled { get; set; } = true;
		public static bool IsVersionCached(string url, int version) => File.Exists(Store) && File.ReadAllLines(Store).Contains(url + "#" + version);
		internal static void Add(string url, int version) { if (!IsVersionCached(url, version)) File.AppendAllLines(Store, new[] { url + "#" + version }); }
		public static bool CleanCache() { File.Delete(Store); return true; }
	}

	// new WWW(url): a real HTTP GET, off the main thread; LoadFromCacheOrDownload: an empty AssetBundle at once,
	// or an error when it is not cached and the device has no network.
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		volatile bool done;
		byte[] data = new byte[0];

		public string url { get; private set; }
		public string error { get; private set; }
		public AssetBundle assetBundle { get; private set; }
		public bool isDone => done;
		public float progress => done ? 1f : 0f;
		public byte[] bytes => data;
		public string text => Encoding.UTF8.GetString(data);
		/// <summary>
		/// A new blank 100x100 texture is made on every read, whatever was downloaded. Unity
		/// decodes the downloaded bytes as an image.
		/// </summary>
		public Texture2D texture => new Texture2D(100, 100);

		WWW() { }
		public WWW(string url)
		{
			this.url = url;
			// Done at once, so a run of frames gives the same result however fast the host runs.
			try
			{
				// The constructor blocks until the response arrives or the 10-second timeout
				// passes, so isDone is already true after new. Unity's WWW completes over later
				// frames.
				using (HttpResponseMessage r = http.GetAsync(url).GetAwaiter().GetResult())
				{
					data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.Message; }
			done = true;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			if (!Caching.IsVersionCached(url, version) && Application.internetReachability == NetworkReachability.NotReachable)
				return new WWW { url = url, error = "Cannot resolve destination host", done = true };
			Caching.Add(url, version);
			return new WWW { url = url, assetBundle = new AssetBundle { name = url }, done = true };
		}

		public void Dispose() { }
	}
}
