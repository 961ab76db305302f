// Stands in for UnityEngine.Input (touches, keys, mouse) and the GPS (LocationService, LocationInfo), fed by the host
// through StandIn.Engine (Tap, PressBack, SetLocation; the phone renews its fix each second of game time). One-frame input is cleared at the end of each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public TouchType type { get; set; }
		public float pressure { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
	}

	public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }

	public struct LocationInfo
	{
		public float latitude { get; internal set; }
		public float longitude { get; internal set; }
		public float altitude { get; internal set; }
		public float horizontalAccuracy { get; internal set; }
		public float verticalAccuracy { get; internal set; }
		public double timestamp { get; internal set; }
	}

	public class LocationService
	{
		internal LocationServiceStatus m_Status = LocationServiceStatus.Stopped;
		internal LocationInfo m_Last;
		internal double m_Lat, m_Lon;
		internal bool m_HasData;
		int m_StartFrame;

		public bool isEnabledByUser => StandIn.Android.LocationEnabled;
		public LocationServiceStatus status => m_Status;
		public LocationInfo lastData => m_Last;
		public void Start() => Start(10f, 10f);
		public void Start(float desiredAccuracyInMeters) => Start(desiredAccuracyInMeters, 10f);
		public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
		{
			if (m_Status == LocationServiceStatus.Running || m_Status == LocationServiceStatus.Initializing) return;
			m_Status = LocationServiceStatus.Initializing;
			m_StartFrame = Time.frameCount;
		}
		public void Stop() { m_Status = LocationServiceStatus.Stopped; }
		// the phone's clock for its fixes (seconds since 1970): starts at the wall clock and runs with the game's time
		static double s_Clock = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		internal void Tick()
		{
			if (m_Status == LocationServiceStatus.Initializing && Time.frameCount > m_StartFrame)
				m_Status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
			s_Clock += Time.deltaTime;
			if (m_HasData && s_Clock - m_Last.timestamp >= 1.0) Set(m_Lat, m_Lon, m_Last.horizontalAccuracy); // a fresh fix each second
		}
		internal void Set(double lat, double lon, float accuracy)
		{
			m_Lat = lat; m_Lon = lon; m_HasData = true;
			m_Last = new LocationInfo
			{
				latitude = (float)lat, longitude = (float)lon, altitude = 0f, horizontalAccuracy = accuracy, verticalAccuracy = accuracy,
				timestamp = s_Clock,
			};
		}
	}

	public class Compass
	{
		public bool enabled { get; set; }
		public float magneticHeading => 0f;
		public float trueHeading => 0f;
		public float headingAccuracy => 0f;
		public double timestamp => 0;
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static readonly List<Touch> s_PendingTouches = new List<Touch>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
		static LocationService s_Location = new LocationService();
		static Compass s_Compass = new Compass();
		static Vector3 s_Mouse;

		public static int touchCount => s_Touches.Length;
		public static Touch[] touches => (Touch[])s_Touches.Clone();
		public static Touch GetTouch(int index) => s_Touches[index];
		public static bool touchSupported => true;
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool anyKey => s_Held.Count > 0 || s_Down.Count > 0;
		public static bool anyKeyDown => s_Down.Count > 0;
		public static Vector3 mousePosition => s_Mouse;
		public static bool GetKey(KeyCode key) => s_Held.Contains(key) || s_Down.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
		public static bool GetMouseButton(int button) => button == 0 && s_Touches.Length > 0;
		public static bool GetMouseButtonDown(int button) => button == 0 && s_Touches.Length > 0 && s_Touches[0].phase == TouchPhase.Began;
		public static bool GetMouseButtonUp(int button) => button == 0 && s_Touches.Length > 0 && s_Touches[0].phase == TouchPhase.Ended;
		public static LocationService location => s_Location;
		public static Compass compass => s_Compass;

		internal static void QueueTouch(Vector2 position)
		{
			s_PendingTouches.Add(new Touch { fingerId = s_PendingTouches.Count, position = position, rawPosition = position, tapCount = 1, phase = TouchPhase.Began });
			s_Touches = s_PendingTouches.ToArray(); // the finger is on the screen now, as the click handlers run, and during the next frame
		}
		internal static void QueueKey(KeyCode key) { s_PendingDown.Add(key); s_PendingUp.Add(key); }
		internal static void BeginFrame()
		{
			s_Touches = s_PendingTouches.ToArray();
			s_PendingTouches.Clear();
			if (s_Touches.Length > 0) s_Mouse = s_Touches[0].position;
			s_Down.Clear(); s_Up.Clear();
			s_Down.UnionWith(s_PendingDown); s_Up.UnionWith(s_PendingUp);
			s_PendingDown.Clear(); s_PendingUp.Clear();
			s_Location.Tick();
		}
		internal static void EndFrame()
		{
			s_Touches = new Touch[0];
			s_Down.Clear(); s_Up.Clear();
		}
		internal static void Reset()
		{
			EndFrame();
			s_PendingTouches.Clear(); s_PendingDown.Clear(); s_PendingUp.Clear(); s_Held.Clear();
			var old = s_Location;
			s_Location = new LocationService();
			if (old.m_HasData) { s_Location.m_Last = old.m_Last; s_Location.m_Lat = old.m_Lat; s_Location.m_Lon = old.m_Lon; s_Location.m_HasData = true; }
			multiTouchEnabled = true;
		}
	}
}
