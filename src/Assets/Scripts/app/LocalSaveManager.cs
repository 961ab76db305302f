/*
 * Keeps two persisted data objects, core and cache, in static fields and in a list that drives
 * saving. load reads both from PlayerPrefs and rebuilds the list. save writes each changed entry,
 * or every entry when forced, and then flushes PlayerPrefs once. clear wipes all PlayerPrefs and
 * reloads.
 */
namespace app {
	using System.Collections.Generic;
	using UnityEngine;

	public class LocalSaveManager {
		//--[ クラス ]-------------------------------------------------------------------------------

		private static List<briteren.framework.localsave.PlayerPrefsData> playerPrefsDataList = null;

		//GameDataSave Classes
		public static app.data.localsave.Core core = new app.data.localsave.Core();		//コア
		public static app.data.localsave.Cache cache = new app.data.localsave.Cache();		//キャッシュデータ

		//--[ 処理 ]---------------------------------------------------------------------------------

		// 削除
		public static void clear() {
			UnityEngine.Debug.Log("LocalSaveManager: クリア");

			// プロパティを解除する
			UnityEngine.Debug.Log("PlayerPrefs.DeleteAll");
			playerPrefsDataList = null;

			// These fresh objects are only interim: the load at the end replaces both with what
			// Core.load and Cache.load read from the now-empty PlayerPrefs.
			core = new app.data.localsave.Core();
			cache = new app.data.localsave.Cache();

			//一気にデータを削除
			UnityEngine.PlayerPrefs.DeleteAll ();

			// PlayerPrefs.DeleteAllのあと
			load();
		}

		// キャッシュクリア
		public static void clearCache() {
			cache = new app.data.localsave.Cache();
		}

		// ロード
		public static void load() {
			UnityEngine.Debug.Log("LocalSaveManager: ロード");
			playerPrefsDataList = new List<briteren.framework.localsave.PlayerPrefsData>();

			//コア
			core = app.data.localsave.Core.load();
			playerPrefsDataList.Add(core);

			//キャッシュ
			cache = app.data.localsave.Cache.load();
			// Whatever Cache.load restored for mails is discarded here and replaced with a new
			// empty instance.
			cache.mails = new app.data.Mails();
			playerPrefsDataList.Add(cache);
		}

		// セーブ
		// 引数
		//  第一 => true: 強制セーブ  false: データ変更時のみセーブ
		public static void save(bool force) {
			//未ロードならロード
			if (playerPrefsDataList == null) {
				// A save before any load first loads, which replaces the current core and cache
				// objects with the stored ones, so changes made to the initial static instances
				// are not written.
				load();
			}

			// フラグリセット
			bool isSaveStart = false;

			foreach (var playerPrefsData in playerPrefsDataList) {
				Debug.Assert(playerPrefsData != null);

				// 変更がある場合のみセーブ
				if (playerPrefsData.isModify == true || force == true){
					UnityEngine.Debug.Log("LocalSaveManager: 変更あり " + playerPrefsData.GetType().Name);
					playerPrefsData.save();

					// セーブフラグ.ON
					isSaveStart = true;
				}
			}

			// 変更が有れば セーブ実行
			if (isSaveStart == true) {
				UnityEngine.Debug.Log("LocalSaveManager: セーブ");
				UnityEngine.Debug.Log("PlayerPrefs.Save");
				// Runs once per call, and only when at least one entry was saved; with nothing
				// modified and force false, PlayerPrefs is not flushed.
				UnityEngine.PlayerPrefs.Save();
			}
		}
	}
}
