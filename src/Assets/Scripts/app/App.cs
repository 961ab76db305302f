/*
 * Acts as the startup Framework for the app. It opens the logo scene first and exposes the API
 * manager, the link requests and the image server settings as statics. On resume it reads URL
 * scheme parameters and queues a link request. Each updateTime compares the day-boundary date and
 * opens the date change flow while the main game is showing. Local saves and option changes are
 * passed on to the save and sound managers.
 */
using UnityEngine;
using app;
using app.web.api;
using app.data;
using briteren.framework;

/**
 * @brief アプリ本体 (起動シーンのFramework).
 */
public class App : Framework {
	static Link _link = new Link();

	static public ApiManager apiManager {
		get {
			return ApiManager.instance;
		}
	}

	static public Link link {
		get {
			return _link;
		}
	}

	static public string imageServer {
		get {
			return DataInterface.setting.pabase.imdl;
		}
	}

	static public string cardThumnailImageServer {
		get {
			return DataInterface.setting.pabase.thdl;
		}
	}

	static public string imageCachePath {
		get {
			return "image/";
		}
	}

	static public string cardThumnailCachePath {
		get {
			// Thumbnails share one cache folder with the other images.
			return imageCachePath;
		}
	}

	public override void setupFirstScene() {
		sceneManager.requestSceneChange<app.scene.logo.Scene>(Color.black, 0f);
	}

	/**
	 * @brief URLスキームの連動リクエストを受け付ける.
	 */
	static public void checkURLScheme() {
		var parameters = app.CustomUrlScheme.getParameters();
		// Both psid and ppid must be present and ppid must parse as an int; otherwise nothing is
		// queued, so ppid=abc is silently dropped.
		if(parameters.ContainsKey("psid") && parameters.ContainsKey("ppid")) {
			int ppid;
			if(int.TryParse(parameters["ppid"], out ppid)) {
				link.addRequest(parameters["psid"], ppid);
			}
		}
	}

	/**
	 * @brief 復帰時: URLスキームで起こされていれば連動リクエストを受け付ける.
	 */
	void OnApplicationPause(bool pauseStatus) {
		if(!pauseStatus) {
			checkURLScheme();
		}
	}

	/**
	 * @brief タイトルに戻る.
	 */
	static public void RequestJumpToTitle() {
		Debug.Log("タイトルに戻ります");
		sceneManager.requestSceneChange<app.scene.title.Scene>(Color.black, 0.5f);
	}

	static public void OnChangeOptionSettings(OptionSettings optionSettings) {
		// Options only switch each player between full volume and mute, and the SE setting also
		// drives the SYSTEM player.
		soundManager.getPlayer("BGM").volume = optionSettings.enableBgm ? 1.0f : 0.0f;
		soundManager.getPlayer("SE").volume = optionSettings.enableSe ? 1.0f : 0.0f;
		soundManager.getPlayer("SYSTEM").volume = optionSettings.enableSe ? 1.0f : 0.0f;
	}

	/**
	 * @brief メイン画面でパズドラの日付(4時切り替え)が変わったら日付変更フロー.
	 */
	static System.DateTime _padDate;

	public override void updateTime() {
		base.updateTime();
		var padDate = clientTime.toPadDate();
		if(_padDate != padDate) {
			// The first call only records the date, because _padDate starts at default(DateTime).
			// A later change opens the flow only while the main game scene is current, but the
			// date is updated either way, so a change seen in another scene does not open the flow
			// later.
			if(_padDate != default(System.DateTime) && sceneManager.currentScene is app.scene.maingame.Scene) {
				app.flow.DateChange.open();
			}
			_padDate = padDate;
		}
	}

	public override void OnLocalSave(string reason) {
		Debug.Log("ローカルセーブ: " + reason);
		LocalSaveManager.save(false);
	}
}
