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
		public int GetInstanceID() => m_InstanceID;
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
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Runtime.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, true, position, rotation);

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
		[NonSerialized] internal string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) { Init(name, false); }
		public GameObject(string name, params Type[] components) { Init(name, false); foreach (var t in components) AddComponent(t); }
		internal GameObject(string name, bool asset) { Init(name, asset); }
		void Init(string name, bool asset)
		{
			m_Name = name ?? "";
			m_IsAsset = asset;
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset) Runtime.RegisterObject(this);
		}

		public GameObject gameObject => this;
		public Transform transform => m_Transform;
		public int layer { get => m_Layer; set => m_Layer = value; }
		public string tag { get => m_Tag; set => m_Tag = value; }
		public bool CompareTag(string t) => m_Tag == t;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => ActiveChain;
		public bool isStatic { get; set; }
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
		public Component AddComponent(Type componentType) => Runtime.AddComponent(this, componentType, false);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			var c = FindComponent(type);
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
		public Component[] GetComponents(Type type) { var l = new List<Component>(); foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c); return l.ToArray(); }

		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var c = SearchChildren(this, type, includeInactive);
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
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component GetComponentInParent(Type type)
		{
			for (var t = m_Transform; t != null; t = t.m_Parent) { var c = t.m_GameObject.FindComponent(type); if (c != null) return c; }
			return null;
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			for (var t = m_Transform; t != null; t = t.m_Parent) foreach (var c in t.m_GameObject.m_Components) if (!c.m_Destroyed && c is T x) l.Add(x);
			return l.ToArray();
		}

		/// <summary>Calls every method named methodName on this object's MonoBehaviours (the Android UnitySendMessage path).</summary>
		public void SendMessage(string methodName) => SendMessage(methodName, null);
		public void SendMessage(string methodName, object value) => Runtime.SendMessage(this, methodName, value);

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
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public bool CompareTag(string t) => m_GameObject.CompareTag(t);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type) => m_GameObject.GetComponentInChildren(type, false);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentsInParent<T>(includeInactive);
		public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName, null);
		public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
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
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}
		public void StopCoroutine(Coroutine routine) => Runtime.StopCoroutine(this, routine);
		public void StopCoroutine(IEnumerator routine) => Runtime.StopCoroutine(this, routine);
		public void StopAllCoroutines() => Runtime.StopAllCoroutines(this);
		public static void print(object message) => Debug.Log(message);
		public bool useGUILayout { get; set; } = true;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			Runtime.SendScriptableObjectMessages(o);
			return o;
		}
	}
}
