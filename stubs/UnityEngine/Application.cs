// Stands in for UnityEngine.Application, Screen, SystemInfo, Time, PlayerPrefs and Debug, as on an Android phone:
// paths under StandIn.Engine.DataPath, PlayerPrefs in DataPath/playerprefs.json, Debug output to StandIn.Engine.Log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isPlaying => true;
		public static string persistentDataPath
		{
			get
			{
				var p = Path.Combine(StandIn.Engine.DataPath, "files");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// Unity hands the URL to the system to open; this only logs it and records it in
		/// StandIn.Engine.s_OpenedUrls.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			StandIn.Engine.s_OpenedUrls.Add(url);
		}
		/// <summary>
		/// Unity closes the player; this only logs and sets StandIn.Engine.QuitRequested.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			StandIn.Engine.QuitRequested = true;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 by 1136, where Unity reports the device's actual screen size.
		/// </summary>
		public static int width => 640;
		public static int height => 1136;
		public static bool fullScreen { get; set; } = true;
	}

	public static class SystemInfo
	{
		public static string deviceModel => "StandIn Android Phone";
		public static string operatingSystem => "Android OS 9 / API-28 (PPR1.180610.011/StandIn)";
	}

	public static class Time
	{
		internal static float s_Time, s_DeltaTime;
		internal static int s_FrameCount;
		public static float deltaTime => s_DeltaTime;
		public static float time => s_Time;
		public static int frameCount => s_FrameCount;
		internal static void Advance(float dt) { s_FrameCount++; s_DeltaTime = dt; s_Time += dt; }
		internal static void Reset() { s_Time = 0; s_DeltaTime = 0; s_FrameCount = 0; }
	}

	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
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

		public static bool HasKey(string key) => Data.strings.ContainsKey(key);
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
		/// <summary>
		/// Each set writes the whole file at once, where Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		public static void SetString(string key, string value) { Data.strings[key] = value ?? ""; Write(); }
		public static void DeleteAll() { s_Store = new Store(); s_Path = FilePath; Write(); }
		public static void Save() => Write();
	}

	public static class Debug
	{
		static readonly object s_Lock = new object();
		static void Write(string s)
		{
			lock (s_Lock) { var w = StandIn.Engine.Log; w?.WriteLine(s); w?.Flush(); }
		}
		public static void Log(object message) => Write(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Write("Warning: " + (message?.ToString() ?? "Null"));
		public static void LogError(object message) => Write("Error: " + (message?.ToString() ?? "Null"));
		public static void LogException(Exception exception) => Write("Exception: " + exception);
		public static void Assert(bool condition) { if (!condition) Write("Assertion failed"); }
	}
}
