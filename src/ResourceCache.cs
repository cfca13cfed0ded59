using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads each asset once and keeps it: the downloaded bundle's assets first (by asset name and
/// type), then Resources.
/// </summary>
public static class ResourceCache
{
	private static Dictionary<string, Object> cache = new Dictionary<string, Object>();
	private static Object[] bundleAssets = new Object[0];

	// Takes every asset now, since the caller unloads the bundle right after.
	public static void SetBundle(AssetBundle bundle)
	{
		bundleAssets = bundle.LoadAllAssets();
	}

	public static T Load<T>(string path) where T : Object
	{
		Object asset;
		if (!cache.TryGetValue(path, out asset) || asset == null)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			asset = Array.Find(bundleAssets, a => a is T && a.name == name) ?? Resources.Load<T>(path);
			cache[path] = asset;
		}
		return asset as T;
	}

	// A sprite cut from an atlas texture.
	public static T Load<T>(string atlas, string spriteName) where T : Object
	{
		string key = atlas + ":" + spriteName;
		Object asset;
		if (!cache.TryGetValue(key, out asset) || asset == null)
		{
			asset = Array.Find(Resources.LoadAll<T>(atlas), a => a.name == spriteName);
			cache[key] = asset;
		}
		return asset as T;
	}
}
