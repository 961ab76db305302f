// Stands in for the editor's prefabs and Unity's serialisation. Resources.Load gives blank placeholder
// prefabs. On a placeholder object, GetComponent/GetComponentInChildren of a missing concrete component adds it (unless it
// is a game type an ancestor holds), and Transform.Find of a missing child makes a blank placeholder child. An added
// component's null serialized Unity-object fields (also inside its plain [Serializable] class fields, and the null slots of
// sized arrays and lists) are filled by blank children named after the fields (those StandIn.Engine.InactiveFields names start inactive, those of StandIn.Engine.FieldParents sit under another field's child). Instantiate clones GameObject trees (serialized
// fields copied, references into the clone remapped, UnityEvents fresh). Also UnityEngine.Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const int MaxDepth = 8;
		static readonly List<Type> s_Chain = new List<Type>();
		static readonly List<object> s_Owners = new List<object>();   // the components (and classes) being filled, along s_Chain
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Reset() { s_Chain.Clear(); s_Owners.Clear(); Resources.s_Cache.Clear(); }

		/// <summary>The type to add for an abstract component type the game asks for.</summary>
		internal static Type Concrete(Type t)
		{
			if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsInterface || t.ContainsGenericParameters) return null;
			if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
			if (t.IsGenericType) return null; // a prefab never holds a generic MonoBehaviour (Unity cannot serialize one)
			if (!t.IsAbstract) return t;
			if (t == typeof(Renderer)) return typeof(MeshRenderer);
			if (t == typeof(Collider)) return typeof(BoxCollider);
			if (t == typeof(UI.Graphic)) return typeof(UI.Image);
			return null;
		}

		/// <summary>
		/// Unity's GetComponent gives null when the component is missing; on a placeholder object
		/// this adds one of the type Concrete picks instead, and gives null for a Transform, a type
		/// Concrete rejects, or once MaxDepth fills are nested.
		/// </summary>
		internal static Component AutoAdd(GameObject go, Type t)
		{
			var c = Concrete(t);
			if (c == null || typeof(Transform).IsAssignableFrom(c) || s_Chain.Count >= MaxDepth) return null;
			return Runtime.AddComponent(go, c, true);
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}
		internal static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (var k = t; k != null && k != typeof(Object) && k != typeof(object); k = k.BaseType)
				foreach (var f in k.GetFields(Fields)) if (IsSerialized(f)) yield return f;
		}

		/// <summary>Fills the null serialized fields of a component that was added to a placeholder object.</summary>
		internal static void Fill(Component c) => Fill(c, c.m_GameObject);
		// a plain [Serializable] class of the game's, which Unity always makes and whose fields the prefab fills
		static bool IsSerializedClass(Type t) => t.IsClass && t.IsSerializable && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Object).Assembly;
		/// <summary>
		/// Unity leaves an unset serialized reference null; here it is given a new blank child or
		/// asset instead.
		/// </summary>
		static void Fill(object c, GameObject go)
		{
			s_Chain.Add(c.GetType());
			s_Owners.Add(c);
			try
			{
				foreach (var f in SerializedFields(c.GetType()))
				{
					var ft = f.FieldType;
					var cur = f.GetValue(c);
					if (typeof(Object).IsAssignableFrom(ft))
					{
						if (cur is Object o && (o.IsAlive || !(o is Component))) continue;
						if (s_Chain.Contains(ft)) { var up = s_Owners.FindLast(w => w != c && ft.IsInstanceOfType(w)); if (up != null) f.SetValue(c, up); continue; } // the prefab's reference up to its owner
						if (s_Chain.Count >= MaxDepth) continue;
						var v = Blank(go, f.Name.StartsWith("m_") && f.DeclaringType.Assembly == typeof(Object).Assembly ? f.Name.Substring(2) : f.Name, ft);
						if (v != null) f.SetValue(c, v);
						if (StandIn.Engine.InactiveFields.Contains(f.DeclaringType.FullName + "." + f.Name)) (v as GameObject ?? (v as Component)?.m_GameObject)?.SetActive(false);
					}
					else if (IsSerializedClass(ft) && !s_Chain.Contains(ft) && s_Chain.Count < MaxDepth)
					{
						if (cur == null) try { f.SetValue(c, cur = Activator.CreateInstance(ft, true)); } catch { continue; }
						Fill(cur, go);
					}
					else if (cur == null) FillValue(c, f, ft);
					else if (cur is IList slots && (ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null) is Type et && typeof(Object).IsAssignableFrom(et) && !s_Chain.Contains(et))
						for (int i = 0; i < slots.Count; i++) // the slots a sized array or list declares, as the prefab filled them
							if (!(slots[i] is Object e && e.IsAlive)) slots[i] = Blank(go, f.Name + "[" + i + "]", et);
				}
				foreach (var f in SerializedFields(c.GetType()))   // the parts the prefab held under another part
					if (StandIn.Engine.FieldParents.TryGetValue(f.DeclaringType.FullName + "." + f.Name, out var holder) && f.GetValue(c) is Component part
						&& SerializedFields(c.GetType()).FirstOrDefault(h => h.Name == holder)?.GetValue(c) is Component parent)
						part.transform.SetParent(parent.transform, false);
			}
			finally { s_Chain.RemoveAt(s_Chain.Count - 1); s_Owners.RemoveAt(s_Owners.Count - 1); }
		}
		static void FillValue(object owner, FieldInfo f, Type ft)
		{
			if (ft == typeof(string)) f.SetValue(owner, "");
			else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(owner, Array.CreateInstance(ft.GetElementType(), 0));
			else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(owner, Activator.CreateInstance(ft));
			else if (typeof(Events.UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(owner, Activator.CreateInstance(ft, true));
		}
		static object Blank(GameObject owner, string name, Type ft)
		{
			if (ft == typeof(GameObject)) return Child(owner, name);
			if (typeof(Transform).IsAssignableFrom(ft)) return Child(owner, name).m_Transform;
			if (typeof(Component).IsAssignableFrom(ft))
			{
				var ct = Concrete(ft);
				if (ct == null) return null;
				var ch = Child(owner, name);
				var comp = Runtime.AddComponent(ch, ct, true);
				return comp != null && ft.IsInstanceOfType(comp) ? comp : null;
			}
			return BlankAsset(ft, name);
		}
		internal static Object BlankAsset(Type ft, string name)
		{
			if (ft.IsAbstract || ft == typeof(Object)) return null;
			try
			{
				Object o = typeof(ScriptableObject).IsAssignableFrom(ft) ? ScriptableObject.CreateInstance(ft) : (Object)Activator.CreateInstance(ft, true);
				o.name = name;
				return o;
			}
			catch { return null; }
		}
		internal static GameObject Child(GameObject owner, string name)
		{
			var g = new GameObject(name, owner.m_IsAsset) { m_Placeholder = true };
			g.m_Transform.m_Parent = owner.m_Transform;
			owner.m_Transform.m_Children.Add(g.m_Transform);
			return g;
		}
	}

	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldStays)
		{
			// Unity throws an ArgumentException for a null or destroyed original; this logs the
			// error and returns null.
			if (ReferenceEquals(original, null) || !original.IsAlive) { Debug.LogError("The Object you want to instantiate is null."); return null; }
			GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
			if (src == null)
			{
				var copy = CloneAsset(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var root = CloneTree(src, map);
			root.m_Name = src.m_Name + "(Clone)";
			// copy fields now that every object of the clone exists
			foreach (var kv in map.ToArray())
				if (kv.Key is Component sc && kv.Value is Component dc) CopyFields(sc, dc, map);
			var t = root.m_Transform;
			if (!src.m_IsAsset && src.m_Transform.m_Parent != null) { t.m_LocalPosition = src.m_Transform.position; t.m_LocalRotation = src.m_Transform.rotation; t.m_LocalScale = src.m_Transform.lossyScale; }
			if (parent != null)
			{
				if (worldStays) t.SetParent(parent, true);
				else { t.m_Parent = parent; parent.m_Children.Add(t); }
			}
			if (root.ActiveInScene) Runtime.ActivateTree(root);
			if (original is GameObject) return root;
			return map.TryGetValue(original, out var r) ? r : null;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.m_Name, false) { m_ActiveSelf = src.m_ActiveSelf, m_Layer = src.m_Layer, m_Placeholder = src.m_Placeholder, m_HideFlags = src.m_HideFlags };
			map[src] = g;
			map[src.m_Transform] = g.m_Transform;
			foreach (var c in src.m_Components)
			{
				if (c.m_Destroyed || c is Transform) continue;
				Component nc;
				try { nc = (Component)Activator.CreateInstance(c.GetType(), true); }
				catch (Exception e) { Debug.LogException(e is TargetInvocationException te ? te.InnerException : e); continue; }
				Runtime.Attach(g, nc);
				map[c] = nc;
			}
			foreach (var ch in src.m_Transform.m_Children)
			{
				if (ch.m_GameObject.m_Destroyed) continue;
				var cg = CloneTree(ch.m_GameObject, map);
				cg.m_Transform.m_Parent = g.m_Transform;
				g.m_Transform.m_Children.Add(cg.m_Transform);
			}
			return g;
		}

		static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (var k = src.GetType(); k != null && k != typeof(Object); k = k.BaseType)
			{
				bool engine = IsEngineType(k);
				foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engine && (f.IsInitOnly || !Placeholders.IsSerialized(f))) continue;
					if (engine && f.IsInitOnly) continue;
					if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
					{
						// A cloned UnityEvent starts with no listeners, whereas Unity copies the
						// persistent listeners set in the inspector.
						try { if (f.GetValue(dst) == null && f.GetValue(src) != null) f.SetValue(dst, Activator.CreateInstance(f.GetValue(src).GetType(), true)); } catch { }
						continue;
					}
					try { f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 0)); } catch { }
				}
			}
		}

		static object Copy(object v, Type declared, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), t.GetElementType(), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) nl.Add(Copy(e, t.GetGenericArguments()[0], map, depth + 1));
				return nl;
			}
			if (v is Delegate || v is Events.UnityEventBase || depth > 6) return null;
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				var n = Activator.CreateInstance(t, true);
				foreach (var f in Placeholders.SerializedFields(t))
					try { f.SetValue(n, Copy(f.GetValue(v), f.FieldType, map, depth + 1)); } catch { }
				return n;
			}
			return null;
		}

		static Object CloneAsset(Object original)
		{
			var t = original.GetType();
			Object copy;
			try { copy = (Object)Activator.CreateInstance(t, true); }
			catch { copy = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
			// Each field's value is copied as it is, private and non-serialized ones too, so
			// arrays and lists are shared with the original; Unity copies only serialized data,
			// into new arrays.
			for (var k = t; k != null && k != typeof(Object); k = k.BaseType)
				foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(copy, f.GetValue(original));
			return copy;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		/// <summary>
		/// Unity returns null when no asset sits at the path; this always makes a blank placeholder
		/// (a GameObject, or an asset of the asked type where BlankAsset can make one) and keeps it
		/// per path and type, and for a component type gives GetComponent's result on that object.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			var type = systemTypeInstance ?? typeof(Object);
			var name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var key = "GameObject:" + path;
				if (!s_Cache.TryGetValue(key, out var o) || !o.IsAlive)
				{
					o = new GameObject(name, true) { m_Placeholder = !StandIn.Engine.EmptyPrefabs.Contains(path) };
					s_Cache[key] = o;
				}
				var go = (GameObject)o;
				if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
				return go;
			}
			var k2 = type.FullName + ":" + path;
			if (!s_Cache.TryGetValue(k2, out var a) || !a.IsAlive)
			{
				a = Placeholders.BlankAsset(type, name);
				if (a == null) return null;
				s_Cache[k2] = a;
			}
			return a;
		}
		/// <summary>
		/// Only Sprite atlases listed in StandIn.Engine.Atlases load; any other path or type gives
		/// an empty array, where Unity loads every asset at the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			if (typeof(T) != typeof(Sprite) || !StandIn.Engine.Atlases.TryGetValue(path, out var names)) return new T[0];
			return names.Select(n => Load<T>(path + "/" + n)).ToArray();
		}
		/// <summary>
		/// Frees nothing, where Unity unloads assets nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}
}
