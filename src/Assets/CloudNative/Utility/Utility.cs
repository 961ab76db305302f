/*
 * Static access to native helper features. Create installs a UtilityAndroid as the instance. The
 * base methods do nothing and report a status-bar height of 0. The Android subclass calls methods
 * on Unity's current activity by name, or forwards to NativeBridge.
 */
using UnityEngine;
using System;

namespace app.native {
	public class Utility {
		//!< Instanceの定義
		private static Utility m_Utility;

		public static void Create ()
		{
			// instance stays null until Create is called.
			m_Utility = new UtilityAndroid ();
		}

		public static Utility instance {
			get {
				return m_Utility;
			}
		}

		/**
		* .ボタンがひとつのネイティブダイアログを開く。ボタンが押されたらobjectNameのmethodNameが呼ばれる
		*/
		public virtual void OpenDialog_OneButton (string title, string message, string buttonText, string objectName, string methodName)
		{
		}

		/**
		* .アプリの情報画面を開く
		* @param String pkgName
		*/
		public virtual void OpenAppInfo (string pkgName)
		{
		}

		/**
		* .ステータスバーの高さ(画面サイズに合わせたもの)
		*/
		public virtual int GetStatusBarHeight ()
		{
			return 0;
		}

		/**
		* .ステータスバーの高さ(端末の値そのまま)
		*/
		public virtual int GetStatusBarHeightOrg ()
		{
			return 0;
		}
	}
	public class UtilityAndroid : Utility {
		private static AndroidJavaObject m_Activity;

		private static AndroidJavaObject activity {
			get {
				// Looked up once from UnityPlayer.currentActivity and cached in a static field for
				// later calls.
				if (m_Activity == null) {
					AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					m_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				}
				return m_Activity;
			}
		}

		public override void OpenDialog_OneButton (string title, string message, string buttonText, string objectName, string methodName)
		{
			// The Java method is chosen by this string name, so it must match the activity's
			// method.
			activity.Call ("OpenDialog_OneButton", title, message, buttonText, objectName, methodName);
		}

		public override void OpenAppInfo (string pkgName)
		{
			activity.Call ("OpenAppInfo", pkgName);
		}

		public override int GetStatusBarHeight ()
		{
			// The value is cast to int.
			return (int)NativeBridge.GetStatusBarHeight ();
		}

		public override int GetStatusBarHeightOrg ()
		{
			return (int)NativeBridge.GetStatusBarHeightOrg ();
		}
	}
}
