// Stands in for UnityEngine.AndroidJavaObject / AndroidJavaClass: instead of JNI, every Java call the game makes is
// answered from StandIn.Android, as a phone where location is on, every permission is granted, no mock location is set
// and Bluetooth is on (UnityPlayer.currentActivity, the game's activity methods, BeaconManager, GooglePlayServicesManager,
// android.os.Environment). BeaconManager reports StandIn.Android.NearBeacon to its callback while its scan runs. An unknown call is logged and returns the default value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal string m_Class;
		internal string m_Path;

		/// <summary>
		/// The constructor arguments are ignored in this stub; Unity passes them to the Java
		/// constructor.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { m_Class = className; }
		internal AndroidJavaObject() { }
		internal static AndroidJavaObject Make(string cls, string path = null) => new AndroidJavaObject { m_Class = cls, m_Path = path };

		public void Call(string methodName, params object[] args) => AndroidDispatch.Invoke(this, methodName, args, false);
		public T Call<T>(string methodName, params object[] args) => AndroidDispatch.Convert<T>(AndroidDispatch.Invoke(this, methodName, args, false));
		public void CallStatic(string methodName, params object[] args) => AndroidDispatch.Invoke(this, methodName, args, true);
		public T CallStatic<T>(string methodName, params object[] args) => AndroidDispatch.Convert<T>(AndroidDispatch.Invoke(this, methodName, args, true));
		/// <summary>
		/// Unity throws an AndroidJavaException when the Java class has no such field or method.
		/// This stub never throws and gives the default value.
		/// </summary>
		public T GetStatic<T>(string fieldName) => AndroidDispatch.Convert<T>(AndroidDispatch.Field(this, fieldName));
		/// <summary>
		/// Does nothing here; Unity's Dispose releases the JNI reference to the Java object.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	internal static class AndroidDispatch
	{
		const string Activity = "com.unity3d.player.UnityPlayerActivity";
		static bool s_BeaconRunning;
		static string[] s_BeaconCallback;                   // the object and method that SetFireEventsCallback names
		static readonly HashSet<string> s_BeaconUuids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static Tuple<string, int, int> s_BeaconFired;       // the near beacon already sent during this scan

		// the plug-in's fire event: while the scan runs, the beacon near the phone (of a uuid added) goes to the callback
		// as a JSON list of {uuid, major, minor, timestamp}, once a scan
		internal static void FireBeacon()
		{
			var b = StandIn.Android.NearBeacon;
			if (!s_BeaconRunning || b == null || s_BeaconCallback == null || !s_BeaconUuids.Contains(b.Item1) || Equals(s_BeaconFired, b)) return;
			s_BeaconFired = b;
			var json = string.Format(CultureInfo.InvariantCulture, "[{{\"uuid\":\"{0}\",\"major\":{1},\"minor\":{2},\"timestamp\":{3}}}]", b.Item1, b.Item2, b.Item3, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
			Runtime.SendNativeMessage(s_BeaconCallback[0], s_BeaconCallback[1], json);
		}

		internal static T Convert<T>(object v)
		{
			if (v == null) return default(T);
			if (v is T t) return t;
			try { return (T)System.Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture); } catch { return default(T); }
		}

		internal static object Field(AndroidJavaObject o, string name)
		{
			if (o.m_Class == "com.unity3d.player.UnityPlayer" && name == "currentActivity") return AndroidJavaObject.Make(Activity);
			// This stub always reports API level 28; on a device, Unity returns the phone's real
			// Build.VERSION.SDK_INT.
			if (o.m_Class == "android.os.Build$VERSION" && name == "SDK_INT") return 28;
			Debug.Log("AndroidJavaObject: unhandled field " + o.m_Class + "." + name);
			return null;
		}

		static string Arg(object[] a, int i) => a != null && a.Length > i && a[i] != null ? System.Convert.ToString(a[i], CultureInfo.InvariantCulture) : null;
		static bool AnyIn(string list, List<string> apps)
		{
			if (string.IsNullOrEmpty(list)) return false;
			return list.Split(new[] { ',', ';', '\n', ' ' }, StringSplitOptions.RemoveEmptyEntries).Any(a => apps.Contains(a.Trim()));
		}

		internal static object Invoke(AndroidJavaObject o, string m, object[] a, bool isStatic)
		{
			switch (o.m_Class)
			{
				case Activity:
					switch (m)
					{
						case "GetURLScheme": return StandIn.Android.UrlScheme ?? "";
						case "ClearURLScheme": StandIn.Android.UrlScheme = ""; return null;
						case "GetStatusBarStandby": return false;
						case "getPictureDir": return StandIn.Android.PicturesDir;
						case "ChkLocationSetting": return StandIn.Android.LocationEnabled;
						case "isSelfPermission": return StandIn.Android.GrantAll;
						case "requestPermissions": return null;
						case "isPermissionWindowEnable": return false;
						case "IsMockLocationAllowed": return StandIn.Android.MockLocation;
						case "ChkActivityApp": case "ChkInstallApp": return AnyIn(Arg(a, 0), StandIn.Android.RunningApps);   // the phone's apps: each runs
						case "GetStatusBarHeight": return 0;
						case "updateMediaMounted": return null;
						case "LocationStart": case "LocationStop": return null;
						case "GetLocationData":
							{
								var loc = Input.location;
								if (!loc.m_HasData || !StandIn.Android.LocationEnabled) return "";
								var ms = (long)(loc.m_Last.timestamp * 1000.0);
								var acc = loc.m_Last.horizontalAccuracy;
								// mode,latitude,longitude,altitude,bearing,speed,accuracy,provider-flags,reserved,time(ms)
								return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},0,0,{4},0,0,{5}",
									StandIn.Android.MockLocation ? "mock" : "fused", loc.m_Lat.ToString("R", CultureInfo.InvariantCulture), loc.m_Lon.ToString("R", CultureInfo.InvariantCulture), loc.m_Last.altitude, acc, ms);
							}
						case "LocationServiceSetting":
						case "IntentDevelopmentService":
						case "ShowWebView":
						case "SetPermissionReqResultCallback":
							Debug.Log("Android: " + m + "(" + string.Join(", ", (a ?? new object[0]).Select(x => System.Convert.ToString(x, CultureInfo.InvariantCulture))) + ")");
							return null;
					}
					break;
				case "jp.zenvitia.tokioni.BeaconManager":
					if (m == "instance") return AndroidJavaObject.Make("jp.zenvitia.tokioni.BeaconManager$Instance");
					if (m == "SetDebugMode") return null;
					break;
				case "jp.zenvitia.tokioni.BeaconManager$Instance":
					switch (m)
					{
						case "Init": case "Setup": case "Intent": case "SetDebugMode": return null;
						case "SetFireEventsCallback": s_BeaconCallback = new[] { Arg(a, 0), Arg(a, 1) }; return null;
						case "AddBeacon": case "AddBeacons": s_BeaconUuids.UnionWith(Arg(a, 0).Split(',')); return null;
						case "IsLoading": return false;
						case "IsBluetoothEnable": return StandIn.Android.BluetoothEnabled;
						case "IsRunning": return s_BeaconRunning;
						case "Start": s_BeaconRunning = StandIn.Android.BluetoothEnabled; FireBeacon(); return null;
						case "Stop": s_BeaconRunning = false; s_BeaconFired = null; return null;
					}
					break;
				case "jp.zenvitia.tokioni.GooglePlayServicesManager":
					switch (m)
					{
						case "instance": return AndroidJavaObject.Make("jp.zenvitia.tokioni.GooglePlayServicesManager$Instance");
						case "CheckGooglePlayServices": return 0;
						case "GetErrorMessage": return "";
						case "OpenGooglePlay": case "SetDebugMode": return null;
					}
					break;
				case "android.os.Environment":
					if (m == "getExternalStoragePublicDirectory" && Arg(a, 0) == "Pictures") return AndroidJavaObject.Make("java.io.File", StandIn.Android.PicturesDir);
					break;
				case "java.io.File":
					if (m == "getPath") return o.m_Path;
					break;
			}
			Debug.Log("AndroidJavaObject: unhandled call " + o.m_Class + "." + m);
			return null;
		}
	}
}
