/*
 * Maps action key strings to handlers that take a string param, most of them dialog builders from
 * DialogFactory. find builds the table on first use and returns a no-op handler for an unknown
 * key, so menu items with unrecognized actions do nothing.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace app.scene.maingame.menu.others
{
	public static class MenuActions
	{
		public static Dictionary<string,Action<string>> _actions;

		public static void setup()
		{
			_actions = new Dictionary<string, Action<string>>();

			_actions["--dialog--"] = param => DialogFactory.汎用ダイアログの作成(param);
			_actions["--おしらせ--"] = param => DialogFactory.おしらせダイアログの作成();
			_actions["--オプション--"] = param => DialogFactory.オプションダイアログの作成();
			_actions["--サポート--"] = param => DialogFactory.サポートダイアログの作成(param);
			_actions["--パズドラ連動--"] = param => DialogFactory.パズドラ連動を促すダイアログ作成();
			_actions["--タイトルへ戻る--"] = param => App.RequestJumpToTitle();

			_actions["--データ修復--"] = param => app.flow.ClearDownloadCache.create(null).start();
			_actions["--メール--"] = param => メールを開く();
		}

		// メール一覧を取得してからメールメニューを開く
		static void メールを開く()
		{
			briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.メールボタン);
			// After the mail sound plays, the mail Menu opens only once the list fetch emits;
			// errors go to App.apiManager.
			app.flow.mail.GetList.create().start(-1).Subscribe(
				_ => Scene.instance.menuManager.requestChangeMenu<app.scene.maingame.menu.mail.Menu>(),
				error => App.apiManager.onError(error));
		}

		public static Action<string> find(string action)
		{
			if(_actions == null)setup();

			if(_actions.ContainsKey(action))return _actions[action];

			return param => {};
		}
	}
}
