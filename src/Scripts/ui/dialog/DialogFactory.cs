/*
 * Builds an OK-button dialog with a fixed title, a message from Messages, and an empty OK
 * callback.
 */
using briteren.data;
using UnityEngine;
using app.ui.parts.textView;
using app.sound;

namespace app.ui.dialog
{
	public class DialogFactory
	{
		public static Dialog パズドラ連動を促すダイアログ作成() {
			return OKボタン付きダイアログ.create().setup(
				"パズドラと連動しよう",
				null,
				Messages.GetMessage("連動前"),
				() =>
				{
				}
			);
		}
	}
}
