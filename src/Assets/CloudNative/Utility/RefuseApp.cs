using System.Collections.Generic;

namespace app.native {
	/**
	* .拒否アプリ(設定の ng_list: 位置情報を偽装するアプリなど)の検出
	*/
	public static class RefuseApp {
		//!< 拒否アプリのパッケージ名(カンマ区切り)
		private static string m_RefuseAppList = string.Empty;

		/**
		* .拒否アプリが起動中ならtrue
		*/
		public static bool isActiveRefuseApp {
			get {
				return m_RefuseAppList != string.Empty && NativeBridge.ChkActivityApp (m_RefuseAppList);
			}
		}

		/**
		* .拒否アプリがインストールされていればtrue
		*/
		public static bool isInstallRefuseApp {
			get {
				return m_RefuseAppList != string.Empty && NativeBridge.ChkInstallApp (m_RefuseAppList);
			}
		}

		/**
		* .設定から拒否アプリの一覧を読み込む
		*/
		public static void chkRefuseApp ()
		{
			var apps = new List<string> ();
			var prpad = app.data.DataInterface.setting.prpad;
			if (prpad != null && prpad.ng_list != null) {
				foreach (var ngApp in prpad.ng_list) {
					apps.Add (ngApp.app);
				}
			}
			m_RefuseAppList = string.Join (",", apps.ToArray ());
		}
	}
}
