// The host API of the engine stand-in (what the Unity player does around the game): run frames, reset, pause/quit,
// data folder, host-name mapping for WWW, the log, and the phone's input (back key, GPS, taps).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

namespace StandIn
{
	public static class Engine
	{
		static string s_DataPath;
		internal static readonly List<string> s_OpenedUrls = new List<string>();
		static readonly Dictionary<string, string> s_HostMap = LoadHostMap();

		/// <summary>One frame: pending Starts, Update, coroutines, LateUpdate, WaitForEndOfFrame, end-of-frame destroys; then one-frame input is cleared.</summary>
		public static void Frame(float deltaTime) => Runtime.Frame(deltaTime);

		/// <summary>Destroys every object now, resets time, input, PlayerPrefs cache, Resources and RuntimeInitializeOnLoadMethod (the next frame calls them again).</summary>
		public static void Reset()
		{
			Runtime.Reset();
			PlayerPrefs.ResetCache();
			QuitRequested = false;
			s_OpenedUrls.Clear();
		}

		public static IReadOnlyList<GameObject> Roots => Runtime.Roots();
		public static void Pause(bool paused) => Runtime.Pause(paused);
		public static void Quit() => Runtime.Quit();
		public static bool QuitRequested { get; internal set; }
		/// <summary>URLs given to Application.OpenURL, in order.</summary>
		public static IReadOnlyList<string> OpenedUrls => s_OpenedUrls;

		/// <summary>Data folder: persistentDataPath = DataPath/files, PlayerPrefs DataPath/playerprefs.json,
		/// pictures DataPath/Pictures. Default: env GEOHASHQUEST_DATA, else ./data.</summary>
		public static string DataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					var env = Environment.GetEnvironmentVariable("GEOHASHQUEST_DATA");
					s_DataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? "data" : env);
				}
				return s_DataPath;
			}
			set { s_DataPath = value == null ? null : Path.GetFullPath(value); PlayerPrefs.ResetCache(); }
		}

		/// <summary>Game host name -> "127.0.0.1:port" ("*" = every host). Also read from env GEOHASHQUEST_HOSTS="h1=addr;h2=addr".</summary>
		public static IDictionary<string, string> HostMap => s_HostMap;
		static Dictionary<string, string> LoadHostMap()
		{
			var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			var env = Environment.GetEnvironmentVariable("GEOHASHQUEST_HOSTS");
			if (!string.IsNullOrEmpty(env))
				foreach (var part in env.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					var i = part.IndexOf('=');
					if (i > 0) d[part.Substring(0, i).Trim()] = part.Substring(i + 1).Trim();
				}
			return d;
		}

		/// <summary>HTTP requests (WWW) sent and not answered yet.</summary>
		public static int RequestsInFlight => WWW.s_InFlight;

		/// <summary>Prefab paths whose prefab really holds nothing (an empty object): they give a plain prefab, not a placeholder.</summary>
		public static ISet<string> EmptyPrefabs { get; } = new HashSet<string>();

		/// <summary>Serialized fields ("Namespace.Type._field") whose object the prefab held inactive: their blank child starts inactive.</summary>
		public static ISet<string> InactiveFields { get; } = new HashSet<string>();

		/// <summary>Serialized fields ("Namespace.Type._field") whose object the prefab held under the object of another field of the same owner (its name).</summary>
		public static IDictionary<string, string> FieldParents { get; } = new Dictionary<string, string>();

		/// <summary>Sprite atlases by Resources path, with the names of the sprites each holds: Resources.LoadAll gives a blank Sprite of each name.</summary>
		public static IDictionary<string, ISet<string>> Atlases { get; } = new Dictionary<string, ISet<string>>();

		/// <summary>Debug.Log target, default Console.Out.</summary>
		public static TextWriter Log { get; set; } = Console.Out;

		/// <summary>KeyCode.Escape down and up during the next frame (Input.GetKeyUp(Escape) is true then).</summary>
		public static void PressBack() => Input.QueueKey(KeyCode.Escape);
		/// <summary>False while the game has locked the input (its EventSystem is off): taps reach nothing.</summary>
		public static bool InputOn => EventSystem.InputOn;

		/// <summary>Sets Input.location.lastData (and the native GetLocationData answer); status is Running once Start() was called.</summary>
		public static void SetLocation(double lat, double lon, float accuracy = 10f) => Input.location.Set(lat, lon, accuracy);

		/// <summary>The active object with an interactable Button or an enabled pointer handler whose name or hierarchy path
		/// ends with suffix; the last in hierarchy order, or with "suffix#N" the N-th from 0. Else the tappable child of the first object whose
		/// path ends with suffix. Null if none, and while the game has locked the input (its EventSystem is off).</summary>
		public static GameObject FindTappable(string suffix)
		{
			int index = -1, hash = suffix.LastIndexOf('#');
			if (hash > 0 && int.TryParse(suffix.Substring(hash + 1), out index)) suffix = suffix.Substring(0, hash); // NAME#N: the N-th from 0
			if (!EventSystem.InputOn) return null;
			GameObject found = null;
			int count = 0;
			foreach (var root in Roots) Walk(root, g =>
			{
				if (!IsTappable(g)) return;
				if (g.name.EndsWith(suffix, StringComparison.Ordinal) || g.transform.Path().EndsWith(suffix, StringComparison.Ordinal))
					if (index < 0 || count++ == index) found = g;
			});
			if (found != null) return found;
			count = 0; // a part named suffix whose own button is a child of it (e.g. a dialog button "OK" holding "_button")
			foreach (var root in Roots) Walk(root, g =>
			{
				if (found == null && g.transform.Path().EndsWith(suffix, StringComparison.Ordinal))
					foreach (var t in g.transform.m_Children) if (t.m_GameObject.activeInHierarchy && IsTappable(t.m_GameObject)) { if (index < 0 || count++ == index) found = t.m_GameObject; break; }
			});
			return found;
		}
		static void Walk(GameObject g, Action<GameObject> f)
		{
			if (!g.activeInHierarchy) return;
			f(g);
			foreach (var t in g.transform.m_Children.ToArray()) Walk(t.m_GameObject, f);
		}
		static bool IsTappable(GameObject g)
		{
			foreach (var c in g.m_Components)
			{
				if (c.m_Destroyed) continue;
				if (c is UnityEngine.UI.Selectable s) { if (s.isActiveAndEnabled && s.interactable) return true; continue; }
				if ((c is IPointerClickHandler || c is IPointerDownHandler || c is IPointerUpHandler) && (!(c is Behaviour b) || b.isActiveAndEnabled)) return true;
			}
			return false;
		}

		/// <summary>Input.touchCount = 1 for the next frame; pointerDown, pointerUp and pointerClick are executed on target now.</summary>
		public static bool Tap(GameObject target)
		{
			if (target == null || !target.activeInHierarchy || !EventSystem.InputOn) return false;
			var pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Input.QueueTouch(pos);
			var ped = new PointerEventData { position = pos };
			ExecuteEvents.Execute(target, ped, ExecuteEvents.pointerDownHandler);
			ExecuteEvents.Execute(target, ped, ExecuteEvents.pointerUpHandler);
			ExecuteEvents.Execute(target, ped, ExecuteEvents.pointerClickHandler);
			ExecuteEvents.Execute(target, ped, ExecuteEvents.pointerExitHandler);
			return true;
		}

		/// <summary>The active hierarchy, 2 spaces a level: name [Component, ...], each Text's text in quotes and each Image's sprite in <>.</summary>
		public static string Tree()
		{
			var sb = new StringBuilder();
			foreach (var root in Roots) Print(root, 0, sb);
			return sb.ToString();
		}
		static void Print(GameObject g, int depth, StringBuilder sb)
		{
			if (!g.activeInHierarchy || (g.hideFlags & HideFlags.HideInHierarchy) != 0) return;
			sb.Append(' ', depth * 2).Append(g.name);
			var comps = g.m_Components.Where(c => !c.m_Destroyed && !(c is Transform)).Select(c => c.GetType().Assembly == typeof(GameObject).Assembly ? c.GetType().Name : c.GetType().FullName).ToList();
			if (comps.Count > 0) sb.Append(" [").Append(string.Join(", ", comps)).Append(']');
			foreach (var c in g.m_Components)
				if (!c.m_Destroyed && c is UnityEngine.UI.Text t) sb.Append(" \"").Append((t.text ?? "").Replace("\n", "\\n")).Append('"');
				else if (!c.m_Destroyed && c is UnityEngine.UI.Image i && i.sprite != null) sb.Append(" <").Append(i.sprite.name).Append('>');
			sb.Append('\n');
			foreach (var ch in g.transform.m_Children.ToArray()) Print(ch.m_GameObject, depth + 1, sb);
		}
	}

	/// <summary>The phone's state that AndroidJavaObject/AndroidJavaClass answer from: location on, every permission granted,
	/// no mock location, Bluetooth on.</summary>
	public static class Android
	{
		public static bool LocationEnabled = true;
		public static bool GrantAll = true;
		public static bool MockLocation = false;
		public static bool BluetoothEnabled = true;
		public static string UrlScheme = "";
		public static List<string> RunningApps = new List<string>();
		/// <summary>The beacon near the phone (uuid, major, minor), null = none: the beacon plug-in reports it while its scan runs.</summary>
		public static Tuple<string, int, int> NearBeacon { get; private set; }
		public static void SetBeacon(string uuid, int major, int minor) { NearBeacon = Tuple.Create(uuid, major, minor); AndroidDispatch.FireBeacon(); }
		/// <summary>DataPath/Pictures (created on demand).</summary>
		public static string PicturesDir { get { var p = Path.Combine(Engine.DataPath, "Pictures"); Directory.CreateDirectory(p); return p; } }
	}

	/// <summary>The picture the device camera sees (QR scan); null = no image.</summary>
	public static class DeviceCamera
	{
		public static string ImagePath;
		/// <summary>The phone has a camera (WebCamTexture.devices lists one); false = a phone without one.</summary>
		public static bool Present = true;
	}
}
