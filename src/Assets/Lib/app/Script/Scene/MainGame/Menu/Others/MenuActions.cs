using System;
using System.Collections.Generic;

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
		}

		public static Action<string> find(string action)
		{
			if(_actions == null)setup();

			if(_actions.ContainsKey(action))return _actions[action];

			return param => {};
		}
	}
}
