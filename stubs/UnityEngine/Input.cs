// Stands in for UnityEngine.Input (touches, the back key) and the GPS (LocationService, LocationInfo), fed by the host
// through StandIn.Engine (Tap, PressBack, SetLocation; the phone renews its fix each second of game time). One-frame input is cleared at the end of each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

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

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static readonly List<Touch> s_PendingTouches = new List<Touch>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
		static LocationService s_Location = new LocationService();

		public static int touchCount => s_Touches.Length;
		public static Touch[] touches => (Touch[])s_Touches.Clone();
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
		public static LocationService location => s_Location;

		internal static void QueueTouch(Vector2 position)
		{
			s_PendingTouches.Add(new Touch { fingerId = s_PendingTouches.Count, position = position, phase = TouchPhase.Began });
			s_Touches = s_PendingTouches.ToArray(); // the finger is on the screen now, as the click handlers run, and during the next frame
		}
		internal static void QueueKey(KeyCode key) => s_PendingUp.Add(key);
		internal static void BeginFrame()
		{
			s_Touches = s_PendingTouches.ToArray();
			s_PendingTouches.Clear();
			s_Up.Clear();
			s_Up.UnionWith(s_PendingUp);
			s_PendingUp.Clear();
			s_Location.Tick();
		}
		internal static void EndFrame()
		{
			s_Touches = new Touch[0];
			s_Up.Clear();
		}
		internal static void Reset()
		{
			EndFrame();
			s_PendingTouches.Clear(); s_PendingUp.Clear();
			var old = s_Location;
			s_Location = new LocationService();
			if (old.m_HasData) { s_Location.m_Last = old.m_Last; s_Location.m_Lat = old.m_Lat; s_Location.m_Lon = old.m_Lon; s_Location.m_HasData = true; }
			multiTouchEnabled = true;
		}
	}
}
