// Stands in for the Unity player loop: the scene registry, message dispatch by reflection (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit), activation, end-of-frame destroys
// and the coroutine scheduler. The host drives it through StandIn.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("UniRx")]

namespace UnityEngine
{
	/// <summary>Components in other stand-in assemblies that must hear of their destruction even when never awoken.</summary>
	internal interface IDestroyHook { void OnEngineDestroy(); }

	internal sealed class Messages
	{
		/// <summary>
		/// Only these nine messages are looked up, so FixedUpdate, OnGUI and the other messages
		/// Unity sends are never called in this stub.
		/// </summary>
		public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, PauseMsg, QuitMsg;
		static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Messages For(Type t)
		{
			if (s_Cache.TryGetValue(t, out var m)) return m;
			m = new Messages
			{
				Awake = Find(t, "Awake", Type.EmptyTypes), OnEnable = Find(t, "OnEnable", Type.EmptyTypes), Start = Find(t, "Start", Type.EmptyTypes),
				Update = Find(t, "Update", Type.EmptyTypes), LateUpdate = Find(t, "LateUpdate", Type.EmptyTypes), OnDisable = Find(t, "OnDisable", Type.EmptyTypes),
				OnDestroy = Find(t, "OnDestroy", Type.EmptyTypes), PauseMsg = Find(t, "OnApplicationPause", new[] { typeof(bool) }), QuitMsg = Find(t, "OnApplicationQuit", Type.EmptyTypes),
			};
			s_Cache[t] = m;
			return m;
		}
		static MethodInfo Find(Type t, string name, Type[] args)
		{
			for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject) && k != typeof(Object); k = k.BaseType)
			{
				var m = k.GetMethod(name, Flags, null, args, null);
				if (m != null && !m.IsGenericMethodDefinition) return m;
			}
			return null;
		}
	}

	internal static partial class Runtime
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_DelayedDestroy = new List<KeyValuePair<Object, float>>();
		static bool s_InitMethodsRun;

		internal static void RegisterObject(GameObject go) => s_Objects.Add(go);
		internal static IEnumerable<GameObject> SceneObjects() => s_Objects.Where(g => !g.m_Destroyed).ToArray();
		internal static IReadOnlyList<GameObject> Roots() => s_Objects.Where(g => !g.m_Destroyed && g.m_Transform.m_Parent == null).ToList();
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (var g in s_Objects.ToArray())
			{
				if (g.m_Destroyed || !g.ActiveChain) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (var c in g.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- message calls ----
		internal static object Call(object target, MethodInfo m, object[] args = null)
		{
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}
		static void CallMaybeCoroutine(MonoBehaviour mb, MethodInfo m, object[] args = null)
		{
			if (Call(mb, m, args) is IEnumerator e && mb.IsAlive) StartCoroutine(mb, e);
		}
		// UnitySendMessage of a native plug-in: at the next frame's start, the named active object's method with the message
		static readonly List<(string objectName, string methodName, string message)> s_NativeMessages = new List<(string, string, string)>();
		internal static void SendNativeMessage(string objectName, string methodName, string message) => s_NativeMessages.Add((objectName, methodName, message));
		static void DeliverNativeMessages()
		{
			var list = s_NativeMessages.ToArray();
			s_NativeMessages.Clear();
			foreach (var msg in list)
			{
				var go = GameObject.Find(msg.objectName);
				var receivers = go == null ? new MonoBehaviour[0] : go.m_Components.OfType<MonoBehaviour>().Where(c => !c.m_Destroyed).ToArray();
				var methods = receivers.Select(c => c.GetType().GetMethod(msg.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null)).ToArray();
				if (!methods.Any(m => m != null)) Debug.LogError("SendMessage " + msg.methodName + " has no receiver on " + msg.objectName);
				for (int i = 0; i < receivers.Length; i++) Call(receivers[i], methods[i], new object[] { msg.message });
			}
		}
		internal static void SendScriptableObjectMessages(ScriptableObject o)
		{
			var m = Messages.For(o.GetType());
			Call(o, m.Awake);
			Call(o, m.OnEnable);
		}

		// ---- components and activation ----
		internal static Component AddComponent(GameObject go, Type t, bool fill)
		{
			if (go == null || go.m_Destroyed) { Debug.LogError("AddComponent on a destroyed GameObject"); return null; }
			if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters)
			{
				Debug.LogError("AddComponent: '" + t + "' is not a concrete Component type");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(t)) return go.m_Transform;
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (typeof(Component).IsAssignableFrom(rc.m_Type0) && go.FindComponent(rc.m_Type0) == null)
					AddComponent(go, Placeholders.Concrete(rc.m_Type0) ?? rc.m_Type0, fill);
			Component c;
			try { c = (Component)Activator.CreateInstance(t, true); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			Attach(go, c);
			if (fill && c is Renderer r) r.m_Shared = new[] { new Material { name = go.name } }; // a prefab's renderer has its material
			if (fill) Placeholders.Fill(c);
			if (c is MonoBehaviour mb && go.ActiveInScene) Awaken(mb);
			return c;
		}
		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb && !go.m_IsAsset) s_Behaviours.Add(mb);
			if (c is Canvas && go.m_Transform is RectTransform rt) rt.m_SizeDelta = new Vector2(Screen.width, Screen.height); // a screen-space canvas spans the screen
		}
		static void Awaken(MonoBehaviour mb)
		{
			var msgs = Messages.For(mb.GetType());
			if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, msgs.Awake); }
			if (!mb.IsAlive || !mb.m_GameObject.ActiveInScene) return;
			if (mb.m_Enabled && !mb.m_EnableCalled)
			{
				mb.m_EnableCalled = true;
				Call(mb, msgs.OnEnable);
				QueueStart(mb);
			}
		}
		static void QueueStart(MonoBehaviour mb)
		{
			if (mb.m_Started || mb.m_StartQueued) return;
			mb.m_StartQueued = true;
			s_PendingStart.Add(mb);
		}
		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_EnableCalled) return;
			mb.m_EnableCalled = false;
			Call(mb, Messages.For(mb.GetType()).OnDisable);
		}
		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_ActiveSelf == value) return;
			bool was = go.ActiveInScene;
			go.m_ActiveSelf = value;
			bool now = go.ActiveInScene;
			if (was && !now) DeactivateTree(go);
			else if (!was && now) ActivateTree(go);
		}
		internal static void ActivationChanged(GameObject go, bool was)
		{
			bool now = go.ActiveInScene;
			if (was && !now) DeactivateTree(go);
			else if (!was && now) ActivateTree(go);
		}
		internal static void ActivateTree(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
			{
				if (!go.ActiveInScene) return;
				if (c is MonoBehaviour mb && !mb.m_Destroyed) Awaken(mb);
			}
			foreach (var ch in go.m_Transform.m_Children.ToArray())
				if (ch.m_GameObject.m_ActiveSelf && ch.m_GameObject.ActiveInScene) ActivateTree(ch.m_GameObject);
		}
		static void DeactivateTree(GameObject go)
		{
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) { StopAllCoroutines(mb); Disable(mb); }
			foreach (var ch in go.m_Transform.m_Children.ToArray())
				if (ch.m_GameObject.m_ActiveSelf) DeactivateTree(ch.m_GameObject);
		}
		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.m_Enabled == value) return;
			b.m_Enabled = value;
			if (!(b is MonoBehaviour mb) || !mb.IsAlive || !mb.m_Awoken || !mb.m_GameObject.ActiveInScene) return;
			if (value && !mb.m_EnableCalled)
			{
				mb.m_EnableCalled = true;
				Call(mb, Messages.For(mb.GetType()).OnEnable);
				QueueStart(mb);
			}
			else if (!value) Disable(mb);
		}

		// ---- destroy ----
		internal static void Destroy(Object o, float t)
		{
			if (ReferenceEquals(o, null) || o.m_Destroyed) return;
			if (t > 0f) s_DelayedDestroy.Add(new KeyValuePair<Object, float>(o, Time.s_Time + t));
			else if (!s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o);
		}
		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.m_Destroyed) return;
			switch (o)
			{
				case GameObject go: DestroyGameObject(go); break;
				case Transform tr: Debug.LogError("Can't destroy Transform component of '" + tr.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); break;
				case Component c: DestroyComponent(c); break;
				// An Object that is neither a GameObject nor a Component, such as a
				// ScriptableObject, is only marked destroyed here; Unity also calls its OnDisable
				// and OnDestroy.
				default: o.m_Destroyed = true; break;
			}
		}
		static void DestroyGameObject(GameObject go)
		{
			if (go.ActiveInScene) DeactivateTree(go);
			var all = new List<GameObject>();
			Collect(go, all);
			foreach (var g in all)
			{
				foreach (var c in g.m_Components.ToArray())
				{
					if (c.m_Destroyed) continue;
					if (c is MonoBehaviour mb)
					{
						StopAllCoroutines(mb);
						if (mb.m_Awoken) Call(mb, Messages.For(mb.GetType()).OnDestroy);
					}
					if (c is IDestroyHook h) { try { h.OnEngineDestroy(); } catch (Exception e) { Debug.LogException(e); } }
					c.m_Destroyed = true;
				}
				g.m_Destroyed = true;
			}
			var p = go.m_Transform.m_Parent;
			if (p != null) { p.m_Children.Remove(go.m_Transform); go.m_Transform.m_Parent = null; }
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}
		static void Collect(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (var ch in g.m_Transform.m_Children.ToArray()) Collect(ch.m_GameObject, all);
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.m_GameObject.ActiveInScene) Disable(mb);
				StopAllCoroutines(mb);
				if (mb.m_Awoken) Call(mb, Messages.For(mb.GetType()).OnDestroy);
			}
			if (c is IDestroyHook h) { try { h.OnEngineDestroy(); } catch (Exception e) { Debug.LogException(e); } }
			c.m_Destroyed = true;
			c.m_GameObject.m_Components.Remove(c);
			if (c is MonoBehaviour b) s_Behaviours.Remove(b);
		}
		static void ProcessDestroys()
		{
			for (int i = 0; i < s_DelayedDestroy.Count; i++)
				if (s_DelayedDestroy[i].Value <= Time.s_Time) { Destroy(s_DelayedDestroy[i].Key, 0f); s_DelayedDestroy.RemoveAt(i--); }
			int guard = 0;
			while (s_PendingDestroy.Count > 0 && guard++ < 100)
			{
				var list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
		}

		// ---- frame ----
		internal static void Frame(float dt)
		{
			if (!s_InitMethodsRun) { s_InitMethodsRun = true; RunInitializeOnLoadMethods(); }
			Time.Advance(dt);
			Input.BeginFrame();
			DeliverNativeMessages();
			RunPendingStarts();
			foreach (var mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Started || !mb.isActiveAndEnabled) continue;
				var m = Messages.For(mb.GetType()).Update;
				if (m != null) Call(mb, m);
			}
			RunCoroutines(false);
			RunPendingStarts();
			foreach (var mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Started || !mb.isActiveAndEnabled) continue;
				var m = Messages.For(mb.GetType()).LateUpdate;
				if (m != null) Call(mb, m);
			}
			RunCoroutines(true);
			ProcessDestroys();
			Input.EndFrame();
		}
		static void RunPendingStarts()
		{
			int guard = 0;
			while (s_PendingStart.Count > 0 && guard++ < 100)
			{
				var list = s_PendingStart.ToArray();
				s_PendingStart.Clear();
				foreach (var mb in list)
				{
					mb.m_StartQueued = false;
					if (mb.m_Started || !mb.isActiveAndEnabled) continue;
					mb.m_Started = true;
					CallMaybeCoroutine(mb, Messages.For(mb.GetType()).Start);
				}
			}
		}
		static void RunInitializeOnLoadMethods()
		{
			var found = new List<MethodInfo>();
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm.IsDynamic) continue;
				var n = asm.GetName().Name ?? "";
				if (n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || n.StartsWith("xunit") || n == "UnityEngine" || n.StartsWith("Newtonsoft") || n.StartsWith("zxing") || n == "DotNetZip") continue;
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				foreach (var t in types)
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// The attribute's load type is never read: every such method runs once,
						// all together, at the start of the first frame after a reset, where Unity
						// calls each at the load phase it names.
						if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)) && m.GetParameters().Length == 0 && !m.ContainsGenericParameters) found.Add(m);
					}
			}
			foreach (var m in found) Call(null, m);
		}

		internal static void Pause(bool paused)
		{
			foreach (var mb in s_Behaviours.ToArray())
			{
				if (!mb.IsAlive || !mb.m_Awoken || !mb.m_GameObject.ActiveInScene) continue;
				var m = Messages.For(mb.GetType()).PauseMsg;
				if (m != null) CallMaybeCoroutine(mb, m, new object[] { paused });
			}
		}
		/// <summary>
		/// Only OnApplicationQuit is sent and every object stays alive; in Unity the quit is
		/// followed by OnDisable and OnDestroy as the scene is torn down.
		/// </summary>
		internal static void Quit()
		{
			foreach (var mb in s_Behaviours.ToArray())
			{
				if (!mb.IsAlive || !mb.m_Awoken) continue;
				var m = Messages.For(mb.GetType()).QuitMsg;
				if (m != null) Call(mb, m);
			}
		}
		internal static void Reset()
		{
			foreach (var g in s_Objects.ToArray()) if (!g.m_Destroyed && g.m_Transform.m_Parent == null) DestroyNow(g);
			foreach (var g in s_Objects.ToArray()) DestroyNow(g);
			s_Objects.Clear(); s_Behaviours.Clear(); s_PendingStart.Clear(); s_PendingDestroy.Clear(); s_DelayedDestroy.Clear();
			s_Coroutines.Clear(); s_NativeMessages.Clear();
			s_InitMethodsRun = false;
			Placeholders.Reset();
			Time.Reset();
			Input.Reset();
		}

		internal static int RootIndex(GameObject g)
		{
			int i = 0;
			foreach (var r in s_Objects) { if (r == g) return i; if (!r.m_Destroyed && r.m_Transform.m_Parent == null) i++; }
			return -1;
		}
	}
}
