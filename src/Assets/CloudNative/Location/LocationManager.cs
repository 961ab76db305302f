/*
 * Holds the process-wide location service object: Create installs the Android implementation, and
 * instance returns it, or null before Create runs. The base methods do nothing or return fixed
 * defaults (settings usable, no mock location, no busy alert), which subclasses override.
 */
using UnityEngine;

namespace app.native {
	public class LocationManager {
		//!< Instanceの定義
		private static LocationManager m_LocationManager;

		public static void Create ()
		{
			// Each call replaces the previous object, so callers holding the old one keep a
			// separate instance.
			m_LocationManager = new LocationManagerAndroid ();
		}

		public static LocationManager instance {
			get {
				return m_LocationManager;
			}
		}

		public virtual void SetDebugMode (bool flag)
		{
		}

		public virtual bool ChkLocationSetting () { return true; }

		public virtual bool isMockLocationEnable () { return false; }
		/**
		* .端末の位置情報サービスの設定画面へ遷移
		*/
		public virtual void LocationServiceSetting () {}
		/**
		* .端末の開発者向けオプションの設定画面へ遷移
		*/
		public virtual void IntentDevelopmentService () {}

		/**
		* .位置情報取得開始
		* @param setInterval
		* @param setFastestInterval
		*/
		public virtual void LocationStart (int setInterval, int setFastestInterval) {}

		/* .位置情報取得停止
		*/
		public virtual void LocationStop () {}
		/**
		* .位置情報認証起動
		*/
		public virtual void RequestWhenInUseAuthorization () { }
		public virtual void RequestAlwaysAuthorization () { }

		public virtual void SetFireEventsCallback (string objectName, string methodName) { }
		public virtual void LocationConnect () { }
		public virtual bool isLocationAlartBusy () { return false; }
	}
}
