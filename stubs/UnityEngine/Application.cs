// Stands in for UnityEngine.Application, Screen, SystemInfo, Time, PlayerPrefs and Debug, as on an Android phone:
// paths under StandIn.Engine.DataPath, PlayerPrefs in DataPath/playerprefs.json, Debug output to StandIn.Engine.Log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isMobilePlatform => true;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool isFocused => true;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get; set; } = "1.0.0";
		public static string productName => "GeoHashQuest";
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath => Dir("files");
		public static string temporaryCachePath => Dir("cache");
		public static string dataPath => Dir("app");
		public static string streamingAssetsPath => Dir("app/StreamingAssets");
		static string Dir(string sub)
		{
			var p = Path.Combine(StandIn.Engine.DataPath, sub);
			Directory.CreateDirectory(p);
			return p;
		}
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			StandIn.Engine.s_OpenedUrls.Add(url);
		}
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			StandIn.Engine.QuitRequested = true;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width => 640;
		public static int height => 1136;
		public static float dpi => 320f;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		public static string deviceModel => "StandIn Android Phone";
		public static string deviceName => "StandIn";
		public static string operatingSystem => "Android OS 9 / API-28 (PPR1.180610.011/StandIn)";
		public static string deviceUniqueIdentifier => "5d7a1c2e0b9f4e8aa1c3d5e7f9012345";
		public static int systemMemorySize => 4096;
	}

	public static class Time
	{
		internal static float s_Time, s_DeltaTime;
		internal static int s_FrameCount;
		static readonly System.Diagnostics.Stopwatch s_Real = System.Diagnostics.Stopwatch.StartNew();
		public static float deltaTime => s_DeltaTime;
		public static float unscaledDeltaTime => s_DeltaTime;
		public static float smoothDeltaTime => s_DeltaTime;
		public static float time => s_Time;
		public static float unscaledTime => s_Time;
		public static float timeSinceLevelLoad => s_Time;
		public static int frameCount => s_FrameCount;
		public static float realtimeSinceStartup => (float)s_Real.Elapsed.TotalSeconds;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		internal static void Advance(float dt) { s_FrameCount++; s_DeltaTime = dt; s_Time += dt; }
		internal static void Reset() { s_Time = 0; s_DeltaTime = 0; s_FrameCount = 0; }
	}

	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
		}
		static Store s_Store;
		static string s_Path;

		static string FilePath => Path.Combine(StandIn.Engine.DataPath, "playerprefs.json");
		static Store Data
		{
			get
			{
				var p = FilePath;
				if (s_Store != null && s_Path == p) return s_Store;
				s_Path = p;
				s_Store = new Store();
				try { if (File.Exists(p)) s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(p)) ?? new Store(); }
				catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + p + ": " + e.Message); }
				return s_Store;
			}
		}
		internal static void ResetCache() { s_Store = null; s_Path = null; }
		static void Write()
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
				File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
			}
			catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not write: " + e.Message); }
		}
		static void Remove(string key) { Data.strings.Remove(key); Data.ints.Remove(key); Data.floats.Remove(key); }

		public static bool HasKey(string key) => Data.strings.ContainsKey(key) || Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key);
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; Write(); }
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Write(); }
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Data.floats.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Write(); }
		public static void DeleteKey(string key) { Remove(key); Write(); }
		public static void DeleteAll() { s_Store = new Store(); s_Path = FilePath; Write(); }
		public static void Save() => Write();
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		static readonly object s_Lock = new object();
		static void Write(string s)
		{
			lock (s_Lock) { var w = StandIn.Engine.Log; w?.WriteLine(s); w?.Flush(); }
		}
		public static bool isDebugBuild => true;
		public static void Log(object message) => Write(message?.ToString() ?? "Null");
		public static void Log(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Write("Warning: " + (message?.ToString() ?? "Null"));
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogError(object message) => Write("Error: " + (message?.ToString() ?? "Null"));
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => Write("Exception: " + exception);
		public static void LogException(Exception exception, Object context) => LogException(exception);
		public static void Assert(bool condition) { if (!condition) Write("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed: " + message); }
		public static void Assert(bool condition, string message) { if (!condition) Write("Assertion failed: " + message); }
		public static void Assert(bool condition, object message, Object context) => Assert(condition, message);
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}
}
