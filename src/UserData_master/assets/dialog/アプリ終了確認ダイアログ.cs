/*
 * Confirmation dialog whose first callback calls Framework.Quit and whose second calls
 * Framework.backKeyLocks.@get with this dialog.
 */
using briteren.framework;

namespace app.ui.dialog
{
	public class アプリ終了確認ダイアログ : YesNoボタン付きダイアログ
	{
		public static アプリ終了確認ダイアログ create()
		{
			return create<アプリ終了確認ダイアログ>();
		}

		public アプリ終了確認ダイアログ setup()
		{
			setup(
				"アプリ終了確認",
				null,
				Messages.GetMessage("アプリ終了確認/文言"),
				() => Framework.Quit(),
				() => Framework.backKeyLocks.@get(this)
			);

			return this;
		}
	}
}
