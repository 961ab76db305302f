// Stands in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject and HideFlags.
// A destroyed object (or a component never attached) compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_NextId;
		[NonSerialized] internal int m_InstanceID;
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] internal string m_Name = "";
		[NonSerialized] internal HideFlags m_HideFlags;

		public Object() { m_InstanceID = --s_NextId; }

		internal virtual bool IsAlive => !m_Destroyed;
		public virtual string name { get => m_Name; set => m_Name = value; }
		public HideFlags hideFlags { get => m_HideFlags; set => m_HideFlags = value; }
		public override int GetHashCode() => m_InstanceID;
		public override bool Equals(object other)
		{
			var o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return Compare(this, o);
		}
		public override string ToString() => IsAlive ? name + " (" + GetType().FullName + ")" : "null";

		static bool Compare(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
			if (an && bn) return true;
			if (bn) return !a.IsAlive;
			if (an) return !b.IsAlive;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object x, Object y) => Compare(x, y);
		public static bool operator !=(Object x, Object y) => !Compare(x, y);
		public static implicit operator bool(Object exists) => !Compare(exists, null);

		public static void Destroy(Object obj) => Runtime.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Runtime.Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => Runtime.DestroyNow(obj);
		/// <summary>
		/// Does nothing here, while Unity moves the object to a scene that stays across scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays);

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) { foreach (var o in Runtime.FindObjects(type)) return o; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object { var l = new List<T>(); foreach (var o in Runtime.FindObjects(typeof(T))) l.Add((T)o); return l.ToArray(); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
		[NonSerialized] internal Transform m_Transform;
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_IsAsset;
		[NonSerialized] internal bool m_Placeholder;
		[NonSerialized] internal int m_Layer;

		public GameObject(string name) { Init(name, false); }
		internal GameObject(string name, bool asset) { Init(name, asset); }
		void Init(string name, bool asset)
		{
			m_Name = name ?? "";
			m_IsAsset = asset;
			// Every object here gets a RectTransform, while Unity gives a new GameObject a plain
			// Transform.
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset) Runtime.RegisterObject(this);
		}

		public GameObject gameObject => this;
		public Transform transform => m_Transform;
		public int layer { get => m_Layer; set => m_Layer = value; }
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => ActiveChain;
		public void SetActive(bool value) => Runtime.SetActive(this, value);

		internal bool ActiveChain { get { for (var t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false; return true; } }
		internal bool InScene => !m_IsAsset && !m_Destroyed;
		internal bool ActiveInScene => InScene && ActiveChain;

		internal Component FindComponent(Type t)
		{
			foreach (var c in m_Components) if (!c.m_Destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}

		public T AddComponent<T>() where T : Component => (T)Runtime.AddComponent(this, typeof(T), false);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			var c = FindComponent(type);
			// When the component is missing, a placeholder object may return what
			// Placeholders.AutoAdd gives, where Unity would return null.
			if (c == null && m_Placeholder && !m_Destroyed && !HeldAbove(type)) c = Placeholders.AutoAdd(this, type);
			return c;
		}
		// a game component that a parent holds is what a walk up the parents looks for: the prefab between holds none
		bool HeldAbove(Type type)
		{
			if (type.Assembly == typeof(Object).Assembly) return false;
			if (FindComponent(typeof(Collider)) != null) return true; // a raycast hit's object, asked what it is: it holds only what it has
			for (var t = m_Transform.m_Parent; t != null; t = t.m_Parent) if (t.m_GameObject.FindComponent(type) != null) return true;
			return false;
		}
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) l.Add(t); return l.ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var c = SearchChildren(this, type, includeInactive);
			// As in GetComponent, a placeholder object may return its own or an added component
			// instead of the null Unity gives when none is found.
			if (c == null && m_Placeholder && !m_Destroyed) c = FindComponent(type) ?? Placeholders.AutoAdd(this, type);
			return c;
		}
		static Component SearchChildren(GameObject g, Type type, bool includeInactive)
		{
			if (includeInactive || g.ActiveChain) { var c = g.FindComponent(type); if (c != null) return c; }
			foreach (var ch in g.m_Transform.m_Children)
			{
				if (!includeInactive && !ch.m_GameObject.m_ActiveSelf) continue;
				var c = SearchChildren(ch.m_GameObject, type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<T>();
			CollectChildren(this, includeInactive, l);
			return l.ToArray();
		}
		static void CollectChildren<T>(GameObject g, bool includeInactive, List<T> l)
		{
			if (!includeInactive && !g.ActiveChain) return;
			foreach (var c in g.m_Components) if (!c.m_Destroyed && c is T t) l.Add(t);
			foreach (var ch in g.m_Transform.m_Children.ToArray()) CollectChildren(ch.m_GameObject, includeInactive, l);
		}
		public static GameObject Find(string name)
		{
			foreach (var g in Runtime.SceneObjects()) if (g.ActiveChain && (g.name == name || g.transform.Path() == name.TrimStart('/') || g.transform.Path().EndsWith("/" + name.TrimStart('/')))) return g;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		internal override bool IsAlive => m_GameObject != null && !m_Destroyed;
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.m_Transform;
		public override string name { get => m_GameObject != null ? m_GameObject.name : m_Name; set { if (m_GameObject != null) m_GameObject.name = value; else m_Name = value; } }
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => Runtime.SetEnabled(this, value); }
		public bool isActiveAndEnabled => m_Enabled && IsAlive && m_GameObject.ActiveInScene;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Awoken, m_EnableCalled, m_Started, m_StartQueued;

		public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine) => Runtime.StopCoroutine(this, routine);
		public void StopAllCoroutines() => Runtime.StopAllCoroutines(this);
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			Runtime.SendScriptableObjectMessages(o);
			return o;
		}
	}
}
