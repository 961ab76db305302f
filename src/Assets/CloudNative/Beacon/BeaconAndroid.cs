/*
 * Forwards beacon operations from the shared Beacon interface to a Java-side manager object on
 * Android through Unity's JNI bridge. Three lazily filled fields cache the current Unity activity,
 * the Java class handle, and the manager object returned by that class's static instance method
 * for the activity. Every override goes through pluginInstance, so the first call builds all
 * three.
 */
using UnityEngine;
using System.Collections.Generic;

namespace app.native {
	public class BeaconAndroid : Beacon {
		private AndroidJavaObject m_Activity;
		private AndroidJavaClass m_Plugin;
		private AndroidJavaObject m_Instance;

		private AndroidJavaObject activity {
			get {
				if (m_Activity == null) {
					AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					m_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				}
				return m_Activity;
			}
		}
		private AndroidJavaClass plugin {
			get {
				if (m_Plugin == null) {
					m_Plugin = new AndroidJavaClass ("jp.zenvitia.tokioni.BeaconManager");
				}
				return m_Plugin;
			}
		}

		private AndroidJavaObject pluginInstance {
			get {
				if (m_Instance == null) {
					m_Instance = plugin.CallStatic<AndroidJavaObject> ("instance", activity);
				}
				return m_Instance;
			}
		}

		public BeaconAndroid () : base ()
		{
			// Calls the static instance method once at construction; the returned object is not
			// kept, so pluginInstance calls it again on first use.
			plugin.CallStatic<AndroidJavaObject> ("instance", activity);
		}

		public override void Init ()
		{
			pluginInstance.Call ("Init");
		}

		public override void Setup ()
		{
			pluginInstance.Call ("Setup");
		}
		public override bool IsLoading ()
		{
			return pluginInstance.Call<bool> ("IsLoading");
		}
		public override bool IsBluetoothEnable ()
		{
			return pluginInstance.Call<bool> ("IsBluetoothEnable");
		}
		public override bool IsRunning ()
		{
			return pluginInstance.Call<bool> ("IsRunning");
		}

		public override void Intent ()
		{
			pluginInstance.Call ("Intent");
		}

		public override void SetFireEventsCallback (string objectName, string methodName)
		{
			pluginInstance.Call ("SetFireEventsCallback", objectName, methodName);
		}
		public override void AddBeacon (string uuid, string identifier)
		{
			pluginInstance.Call ("AddBeacon", uuid);
		}
		public override void AddBeacons (List<string> uuids, List<string> identifiers)
		{
			// Passes all UUIDs as one comma-joined string, e.g. ["a","b"] becomes "a,b"; a null
			// list throws before any Java call.
			pluginInstance.Call ("AddBeacons", string.Join (",", uuids.ToArray ()));
		}
		public override void Start ()
		{
			pluginInstance.Call ("Start");
		}
		public override void Stop ()
		{
			pluginInstance.Call ("Stop");
		}
		public override void SetDebugMode (bool flag)
		{
			pluginInstance.Call ("SetDebugMode", flag);
		}
	}
}
