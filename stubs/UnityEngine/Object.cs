// Stand-in for the Unity engine: Object (fake null, Instantiate as a deep clone, Destroy, Find) and the inspector attributes.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		[NonSerialized] string _name;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] readonly int id = ++lastId;

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
		public override int GetHashCode() => id;

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static Object Instantiate(Object original) => Cloner.Clone(original, null);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Cloner.Clone(original, null);
			Transform t = o is GameObject g ? g.transform : (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (obj) EngineLoop.destroyQueue.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { if (obj) EngineLoop.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.ddol = true;
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject g in EngineLoop.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) list.Add(g);
				foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	// Instantiate: copies the GameObject tree and every component field (but [NonSerialized] ones); references to
	// objects inside the source tree point to their copies, arrays/lists/[Serializable] classes are copied.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		public static Object Clone(Object original, Transform parent)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// A plain Object is copied by MemberwiseClone, so the copy keeps the original's
				// readonly id, and its GetInstanceID and GetHashCode equal the original's. Unity
				// gives every instantiated object a new instance ID.
				Object copy = (Object)MemberwiseCloneOf(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(src, null, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			root.name = src.name + "(Clone)";
			if (parent != null) root.transform.SetParent(parent, false);
			EngineLoop.Sync(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static object MemberwiseCloneOf(object o)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name, false);
			map[src] = g;
			g.activeSelfF = src.activeSelfF;
			g.tag = src.tag;
			g.layer = src.layer;
			foreach (Component c in src.comps)
			{
				Component n;
				if (c is Transform)
				{
					if (c.GetType() != typeof(Transform)) g.comps[0] = (Component)Activator.CreateInstance(c.GetType(), true);
					n = g.comps[0];
				}
				else
				{
					n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.comps.Add(n);
				}
				n.go = g;
				map[c] = n;
			}
			if (parent != null) { g.transform.p = parent; parent.kids.Add(g.transform); }
			EngineLoop.Register(g);
			foreach (Transform k in src.transform.kids) CopyTree(k.go, g.transform, map);
			return g;
		}

		static FieldInfo[] Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) == 0) list.Add(f);
			return fieldCache[t] = list.ToArray();
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = f.GetValue(src);
				if (Keep(v)) f.SetValue(dst, Map(v, map));
			}
		}

		// Other runtime objects (dictionaries, queues...) are not serialized: the clone keeps its own initial value.
		static bool Keep(object v)
		{
			// Delegate fields are handed to the clone as the same instance. Unity does not
			// serialize delegate fields, so its clone keeps their initial value.
			if (v == null || v is string || v is Object || v is Delegate || v is Array || v.GetType().IsValueType) return true;
			return IsList(v.GetType()) || Serial(v.GetType());
		}

		static bool Serial(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly;

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Object) return v;
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
				return na;
			}
			if (IsList(v.GetType()))
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) nl.Add(Map(e, map));
				return nl;
			}
			if (!Serial(v.GetType())) return v;
			object n = RuntimeHelpers.GetUninitializedObject(v.GetType());
			map[v] = n;
			CopyFields(v, n, map);
			return n;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// These attributes drop their arguments. Unity's HeaderAttribute, TooltipAttribute and
	/// RangeAttribute keep them in public fields (header, tooltip, min and max).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
}
