// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool activeSelfF = true, live, asset, ddol, pending, dying;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			EngineLoop.Register(this);
			EngineLoop.Sync(this);
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			comps.Add(new Transform { go = this });
		}

		public Transform transform => (Transform)comps[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfF;
		public bool activeInHierarchy => activeSelfF && (transform.p == null || transform.p.go.activeInHierarchy);
		public bool isStatic { get; set; }

		public void SetActive(bool value)
		{
			if (activeSelfF == value) return;
			activeSelfF = value;
			EngineLoop.Sync(this);
		}

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (!type.IsInstanceOfType(transform)) ReplaceTransform(type);
				return transform;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (live && c is MonoBehaviour m) EngineLoop.Wake(m);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		void ReplaceTransform(Type type)
		{
			Transform old = transform, n = (Transform)Activator.CreateInstance(type, true);
			n.go = this;
			n.p = old.p;
			n.kids = old.kids;
			n.localPosition = old.localPosition;
			n.localRotation = old.localRotation;
			n.localScale = old.localScale;
			if (n.p != null) n.p.kids[n.p.kids.IndexOf(old)] = n;
			foreach (Transform k in n.kids) k.p = n;
			comps[0] = n;
			old.destroyed = true;
		}

		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => comps.Where(type.IsInstanceOfType).ToArray();
		public T[] GetComponents<T>() => comps.Where(c => c is T).Cast<T>().ToArray();

		internal void Collect(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(comps.Where(type.IsInstanceOfType));
			foreach (Transform k in transform.kids.ToArray()) k.go.Collect(type, includeInactive, list);
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(type, includeInactive, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.p)
				if (t.go.activeInHierarchy && t.go.GetComponent(typeof(T)) is Component c) return (T)(object)c;
			return default(T);
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed && EngineLoop.Find(c.GetType(), methodName, value) != null)
				{
					any = true;
					EngineLoop.Call(c, methodName, value);
				}
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// "Name" finds any active object of that name; "A/B" an active B under an A; "/A/B" with A a root.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = parts[0].Length == 0;
			parts = parts.Where(s => s.Length > 0).ToArray();
			foreach (GameObject g in EngineLoop.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.p; i--; }
				if (i < 0 && (!rooted || t == null)) return g;
			}
			return null;
		}
		/// <summary>
		/// An undefined tag gives null here, while Unity throws for a tag missing from the tag
		/// manager.
		/// </summary>
		public static GameObject FindWithTag(string tag) => EngineLoop.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.tag == tag);
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer => GetComponent<Renderer>();

		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => go.GetComponentInChildren(type, includeInactive);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public bool CompareTag(string tag) => go.CompareTag(tag);
		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour m && go.live) { if (value) EngineLoop.Wake(m); else EngineLoop.Sleep(m); }
			}
		}
		public bool isActiveAndEnabled => _enabled && go.live;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, enabledCalled, started;

		public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return EngineLoop.StartCoroutine(this, (IEnumerator)EngineLoop.Call(this, methodName, value), methodName);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.Stop(c => c == routine); }
		public void StopCoroutine(IEnumerator routine) => EngineLoop.Stop(c => c.owner == this && c.it == routine);
		public void StopCoroutine(string methodName) => EngineLoop.Stop(c => c.owner == this && c.method == methodName);
		public void StopAllCoroutines() => EngineLoop.Stop(c => c.owner == this);

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.invokes.Add(new EngineLoop.Timer { owner = this, method = methodName, left = time, rate = repeatRate, frame = Time.frameCount }); }
		public void CancelInvoke() => EngineLoop.invokes.RemoveAll(t => t.owner == this);
		public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(t => t.owner == this && t.method == methodName);
		public bool IsInvoking(string methodName) => EngineLoop.invokes.Any(t => t.owner == this && t.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform p;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return p == null ? _localPosition : p.TransformPoint(_localPosition); }
			set { _localPosition = p == null ? value : p.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return p == null ? _localRotation : p.rotation * _localRotation; }
			set { _localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Vector3 lossyScale => p == null ? _localScale : Vector3.Scale(p.lossyScale, _localScale);
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (point - position);
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);
		public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.Self ? rotation * translation : translation;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		public Transform parent { get { return p; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.p != null) t = t.p; return t; } }
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();
		public bool IsChildOf(Transform parent) { for (Transform t = this; t != null; t = t.p) if (t == parent) return true; return false; }
		/// <summary>
		/// A root always reports 0 and SetSiblingIndex leaves a root in place, whereas Unity orders
		/// root objects within the scene.
		/// </summary>
		public int GetSiblingIndex() => p == null ? 0 : p.kids.IndexOf(this);
		public void SetSiblingIndex(int index) { if (p != null) { p.kids.Remove(this); p.kids.Insert(Math.Min(Math.Max(index, 0), p.kids.Count), this); } }
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (p != null) p.kids.Remove(this);
			p = parent;
			if (p != null) p.kids.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				_localScale = new Vector3(ps.x == 0f ? _localScale.x : ws.x / ps.x, ps.y == 0f ? _localScale.y : ws.y / ps.y, ps.z == 0f ? _localScale.z : ws.z / ps.z);
			}
			if (p != null && p.go.asset != go.asset) EngineLoop.SetAsset(go, p.go.asset);
			EngineLoop.Sync(go);
		}

		// Includes inactive children; "A/B" is a path below this transform.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.kids.FirstOrDefault(k => k.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Plain localPosition: anchors, pivot and the parent's rect are ignored, while Unity
		/// measures this from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		/// <summary>
		/// Size comes from sizeDelta alone; Unity also adds the anchors' spread over the parent's
		/// rect.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
	}
}
