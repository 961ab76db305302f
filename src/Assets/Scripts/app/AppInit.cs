/*
 * Runs one-time setup for each Framework instance: a second Load with the same instance returns at
 * once, while a new instance runs it again. Sound players, native helpers and the SDK level are
 * set up first. Then the local save is loaded before DataInterface.init runs and the data is bound
 * to the save.
 */
using System.Collections.Generic;
using app.data;
using app.sound;
using briteren.framework;
using briteren.framework.sound;

namespace app {
	/**
	 * @brief 起動時に一度だけ準備するもの (サウンドプレイヤー, ローカルセーブ, データ).
	 */
	public static class AppInit {
		static Framework _loadedBy = null;

		public static void Load() {
			if (_loadedBy == Framework.instance) {
				return;
			}
			_loadedBy = Framework.instance;

			Managers.soundManager.setup(new SoundManager.Settings {
				_playerSettings = new List<Player.Settings> {
					SystemReousce.playerSettings,
					SeReousce.playerSettings,
					BgmReousce.playerSettings,
				}
			});

			app.native.LocationManager.Create();
			app.native.Beacon.Create();
			app.native.Utility.Create();
			DataInterface.androidSdkVersion = new UnityEngine.AndroidJavaClass("android.os.Build$VERSION").GetStatic<int>("SDK_INT");

			LocalSaveManager.load();
			DataInterface.init();
			DataManager.bindLocalSaveData();
		}
	}
}
