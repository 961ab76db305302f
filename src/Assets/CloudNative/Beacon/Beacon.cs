/*
 * Entry point for beacon scanning. Create installs a BeaconAndroid as the static instance. The
 * base class's virtual methods are defaults that do nothing, and its queries return false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace app.native {
	public class Beacon {
		//!< Instanceの定義
		private static Beacon m_Beacon;

		public static void Create ()
		{
			// instance stays null until Create is called.
			m_Beacon = new BeaconAndroid ();
		}

		public static Beacon instance {
			get {
				return m_Beacon;
			}
		}

		/**
		* .検出したビーコン
		*/
		public class Data {
			public string uuid;
			public int major;
			public int minor;
			public long timestamp;
		}

		/**
		* .SetFireEventsCallbackで受け取るJSON
		*/
		public class Response : List<Data> {
		}

		public Beacon ()
		{
		}

		/**
		* .準備が済んで検出を開始できる状態か
		*/
		public bool IsStandby ()
		{
			// True only when loading has finished and Bluetooth is on; with the base defaults it
			// is always false.
			return !IsLoading () && IsBluetoothEnable ();
		}

		public virtual void Init () {}
		public virtual void Setup () {}
		public virtual bool IsLoading () { return false; }
		public virtual bool IsBluetoothEnable () { return false; }
		public virtual bool IsRunning () { return false; }
		/**
		* .Bluetoothの設定画面へ遷移
		*/
		public virtual void Intent () {}
		public virtual void SetFireEventsCallback (string objectName, string methodName) {}
		public virtual void AddBeacon (string uuid, string identifier) {}
		public virtual void AddBeacons (List<string> uuids, List<string> identifiers) {}
		public virtual void Start () {}
		public virtual void Stop () {}
		public virtual void SetDebugMode (bool flag) {}
	}
}
