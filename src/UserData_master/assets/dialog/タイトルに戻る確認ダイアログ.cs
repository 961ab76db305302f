/*
 * Confirmation dialog whose first callback calls Framework.backKeyLocks.@get and then
 * App.RequestJumpToTitle, and whose second only calls backKeyLocks.@get.
 */
using briteren.framework;

namespace app.ui.dialog
{
	public class タイトルに戻る確認ダイアログ : YesNoボタン付きダイアログ
	{
		public static タイトルに戻る確認ダイアログ create()
		{
			return create<タイトルに戻る確認ダイアログ>();
		}

		public タイトルに戻る確認ダイアログ setup()
		{
			setup(
				"タイトルに戻る確認",
				null,
				Messages.GetMessage("タイトルに戻る確認/文言"),
				() =>
				{
					Framework.backKeyLocks.@get(this);
					App.RequestJumpToTitle();
				},
				() => Framework.backKeyLocks.@get(this)
			);

			return this;
		}
	}
}
