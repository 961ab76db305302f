/*
 * Static builders for the dialogs opened from the Others menu; MenuActions maps action keys to
 * these methods. Each one returns the dialog it creates, and the OK callbacks are empty.
 */
using System;
using UnityEngine;
using briteren.framework.resource;

namespace app.scene.maingame.menu.others
{
	public static class DialogFactory
	{
		public static app.ui.dialog.Dialog 汎用ダイアログの作成(string param)
		{
			System.Collections.Generic.Dictionary<string,string> args = new System.Collections.Generic.Dictionary<string, string>();

			// param is a list of key:=value pairs joined by &. A piece that does not split into
			// exactly two parts is skipped, and a repeated key keeps its last value. Example:
			// title:=A&message:=B gives title A and message B.
			string[] split = param.Split(new string[]{ "&" }, StringSplitOptions.None);
			foreach(string pair in split)
			{
				string[] keyValue = pair.Split(new string[]{ ":=" }, StringSplitOptions.None);
				if(keyValue.Length == 2)
				{
					string key = keyValue[0];
					string value = keyValue[1];

					args[key] = value;
				}
			}

			// Both title and message keys must be present, or the dictionary lookup throws
			// KeyNotFoundException.
			string title = args["title"];
			string message = args["message"];
			// The parsed title goes into the message slot and the parsed message into contents,
			// while the title argument is the fixed key 汎用ダイアログ.
			return app.ui.dialog.OKボタン付きダイアログ.create()
				.setup(
					title: "汎用ダイアログ",
					message: title,
					contents: message,
					onOK: () => {},
					onSetupContent: null,
					backKeyShortcutEnable: true
				);
		}

		public static app.ui.dialog.Dialog おしらせダイアログの作成()
		{
			string s = app.data.DataInterface.infomationAndScrollMessage.Value.infomation;
			return app.ui.dialog.OKボタン付きダイアログ.create()
				.setup(
					title: "おしらせ",
					message: Messages.GetMessage("おしらせ"),
					contents: s, 
					onOK: () => {},
					onSetupContent: null,
					backKeyShortcutEnable: true
				);
		}

		public static app.ui.dialog.Dialog パズドラ連動を促すダイアログ作成()
		{
			return app.ui.dialog.OKボタン付きダイアログ.create()
				.setup(
					title: "パズドラと連動しよう",
					message: null,
					contents: Messages.GetMessage("パズドラと連動しよう/文言"),
					onOK: () => {},
					onSetupContent: null,
					backKeyShortcutEnable: true
				);
		}

		public static app.ui.dialog.Dialog オプションダイアログの作成()
		{
			return app.scene.maingame.menu.others.option.Dialog.create()
				.setup();
		}

		public static app.ui.dialog.Dialog サポートダイアログの作成(string param)
		{
			// The contents show the user's display ID followed by blank lines.
			string contents;
			contents  = string.Empty;
			contents += Messages.GetMessage("＜あなたのID＞");
			contents += "\n";
			contents += app.data.DataInterface.account.displayForUser;
			contents += "\n\n\n";

			return app.ui.dialog.OKボタン付きダイアログ.create()
				.setup(
					title: "サポートダイアログ",
					message: Messages.GetMessage("サポート"),
					contents: contents,
					onOK: () => {},
					onSetupContent: textView => {
						// onSetupContent adds a button under the text view at local y -50; tapping
						// it opens param as a URL, so for this action param is the link target.
						app.ui.parts.button.Button button = ResourceManager.Instanciate<app.ui.parts.button.Button>("Prefabs/Ui/Parts/Button/Button", textView.gameObject);
						button.gameObject.SetActive(true);
						button.GetComponent<RectTransform>().SetLocalPosY(-50.0f);
						button.text = Messages.GetMessage("お問い合わせはコチラ");
						button.onTap = () => 
						{
							Framework.OpenURL(param, true);
						};
					},
					backKeyShortcutEnable: true
					);
		}
	}
}
