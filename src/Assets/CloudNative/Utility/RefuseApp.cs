/*
 * Builds a comma-separated package list from the server setting's ng_list and asks NativeBridge
 * whether any listed app is running or installed. Both properties return false until chkRefuseApp
 * has built a non-empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace app.native {
	/**
	* .拒否アプリ(位置偽装アプリなど)が起動中かインストールされているかの確認
	* 拒否アプリの一覧は設定(prpad)のng_listでサーバから届く
	*/
	public static class RefuseApp {
		// 拒否アプリのパッケージ名(カンマ区切り)
		private static string m_RefuseAppList = string.Empty;

		/**
		* .設定から拒否アプリの一覧を取り直して確認する
		*/
		public static void chkRefuseApp ()
		{
			// Keeps only entries whose stat is "1" and whose app is non-empty. Example: entries
			// with app "a" (stat "1"), "b" (stat "0") and an empty app give "a".
			m_RefuseAppList = string.Join (",", app.data.DataInterface.setting.prpad.ng_list
				.Where (ng => ng.stat == "1")			// 有効なものだけ
				.Where (ng => !string.IsNullOrEmpty (ng.app))
				.Select (ng => ng.app)
				.ToArray ());
			// Building this log message runs both native checks.
			Debug.Log ("拒否アプリ一覧: " + m_RefuseAppList + " 起動中:" + isActiveRefuseApp + " インストール済み:" + isInstallRefuseApp);
		}

		/**
		* .拒否アプリが起動中か
		*/
		public static bool isActiveRefuseApp {
			get {
				// With no list, the native call is skipped.
				if (string.IsNullOrEmpty (m_RefuseAppList)) {
					return false;
				}
				return NativeBridge.ChkActivityApp (m_RefuseAppList);
			}
		}

		/**
		* .拒否アプリがインストールされているか
		*/
		public static bool isInstallRefuseApp {
			get {
				if (string.IsNullOrEmpty (m_RefuseAppList)) {
					return false;
				}
				return NativeBridge.ChkInstallApp (m_RefuseAppList);
			}
		}
	}
}
