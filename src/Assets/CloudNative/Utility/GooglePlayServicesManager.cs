/*
 * Provides Google Play services checks through a static singleton whose Android subclass calls
 * static methods of a Java helper class over JNI. The base class returns 0 from
 * CheckGooglePlayServices, which GooglePlayServicesCheck treats as success, and null for error
 * messages. The Android subclass caches the Unity activity and the Java class in static fields, so
 * every instance shares them, and passes the activity to each call that needs a context.
 */
using UnityEngine;
using System;

namespace app.native {
	public class GooglePlayServicesManager {
		//!< Instanceの定義
		private static GooglePlayServicesManager m_GooglePlayServicesManager;

		public static void Create ()
		{
			// Must run before instance is read; until then instance is null.
			m_GooglePlayServicesManager = new GooglePlayServicesManagerAndroid ();
		}

		public static GooglePlayServicesManager instance {
			get {
				return m_GooglePlayServicesManager;
			}
		}

		/**
		* .GooglePlayServiceの状態を確認し、エラーコードを取得
		* @return int resultCode
		*/
		public virtual int CheckGooglePlayServices ()
		{
			return 0;
		}

		public virtual string GetErrorMessage (int resultCode)
		{
			return null;
		}
		/**
		* .GooglePlayのURLから開く
		* @param String pkgName
		*/
		public virtual void OpenGooglePlay (string pkgName)
		{
		}

		public virtual void SetDebugMode (bool flag)
		{
		}
	}
	public class GooglePlayServicesManagerAndroid : GooglePlayServicesManager {
		private static AndroidJavaObject m_Activity;
		private static AndroidJavaClass m_Plugin;
		private AndroidJavaObject m_Instance;

		private static AndroidJavaObject activity {
			get {
				if (m_Activity == null) {
					AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					m_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				}
				return m_Activity;
			}
		}
		private static AndroidJavaClass plugin {
			get {
				if (m_Plugin == null) {
					m_Plugin = new AndroidJavaClass ("jp.zenvitia.tokioni.GooglePlayServicesManager");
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

		public override int CheckGooglePlayServices ()
		{
			// Returns the Java side's int result unchanged; nonzero values drive the dialog and
			// recovery branches in GooglePlayServicesCheck.
			return plugin.CallStatic<int> ("CheckGooglePlayServices", activity);
		}

		public override string GetErrorMessage (int resultCode)
		{
			return plugin.CallStatic<string> ("GetErrorMessage", resultCode, activity);
		}
		public override void OpenGooglePlay (string pkgName)
		{
			plugin.CallStatic ("OpenGooglePlay", pkgName, activity);
		}

		public override void SetDebugMode (bool flag)
		{
			plugin.CallStatic ("SetDebugMode", flag);
		}
	}
}
