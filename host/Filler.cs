// Does what a scene file does for the host's scenes: every serialized reference still empty gets a
// blank child object (a prefab asset for prefab fields), and arrays get a fixed length.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Filler
{
	/// <summary>
	/// Element count for every array field whose name has no entry in Lengths.
	/// </summary>
	public static int ArrayLength = 6;
	/// <summary>
	/// Array lengths by field name. An entry here overrides ArrayLength for a field of that name on
	/// any component.
	/// </summary>
	public static Dictionary<string, int> Lengths = new Dictionary<string, int>();

	public static void Fill(GameObject go, int depth = 0)
	{
		// Depth rises by one for each child and each created object, so no object more than four
		// levels below the first call is filled.
		if (depth > 4)
			return;
		foreach (Component c in go.GetComponents<Component>())
			foreach (FieldInfo f in Fields(c.GetType()))
				if (f.GetValue(c) == null)
					f.SetValue(c, Make(go, f, depth));
		for (int i = 0; i < go.transform.childCount; ++i)
			Fill(go.transform.GetChild(i).gameObject, depth + 1);
	}

	static IEnumerable<FieldInfo> Fields(Type t)
	{
		// Walks base types only while they belong to the game's assembly, so fields declared by
		// Unity's own classes are never touched.
		for (; t != null && t.Assembly == typeof(Girl).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && (f.Attributes & FieldAttributes.NotSerialized) == 0 && Fillable(f.FieldType))
					yield return f;
	}

	static bool Fillable(Type t)
	{
		if (t.IsArray)
			t = t.GetElementType();
		// Abstract component types stay empty, since AddComponent cannot create them.
		return t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(AudioClip) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract;
	}

	static object Make(GameObject owner, FieldInfo f, int depth)
	{
		if (!f.FieldType.IsArray)
			return Blank(owner, f.Name, f.FieldType, depth);
		int n;
		if (!Lengths.TryGetValue(f.Name, out n))
			n = ArrayLength;
		Array a = Array.CreateInstance(f.FieldType.GetElementType(), n);
		for (int i = 0; i < n; ++i)
			a.SetValue(Blank(owner, f.Name + i, f.FieldType.GetElementType(), depth), i);
		return a;
	}

	static object Blank(GameObject owner, string name, Type t, int depth)
	{
		if (t == typeof(Sprite) || t == typeof(AudioClip))
			return Resources.Load(name, t);
		GameObject go;
		// A name containing prefab, in any case, gets a prefab asset, which is not parented under
		// the owner.
		if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0)
			go = EngineLoop.CreatePrefab(name);
		else
		{
			go = new GameObject(name);
			go.transform.SetParent(owner.transform);
		}
		object o = go;
		if (t == typeof(Transform))
			o = go.transform;
		else if (t != typeof(GameObject))
			o = go.GetComponent(t) ?? go.AddComponent(t);
		Fill(go, depth + 1);
		return o;
	}
}
