/*
 * Confirmation dialog whose first callback calls DownloadCache.delete and whose second callback
 * does nothing.
 */
using briteren.framework;
using briteren.framework.resource;

namespace app.ui.dialog
{
	public class データ復元確認ダイアログ : YesNoボタン付きダイアログ
	{
		public static データ復元確認ダイアログ create()
		{
			return create<データ復元確認ダイアログ>();
		}

		public データ復元確認ダイアログ setup()
		{
			setup(
				"データ復元確認",
				null,
				Messages.GetMessage("データ復元確認/文言"),
				() => 
				{
					DownloadCache.delete();
				},
				() => {}
			);

			return this;
		}
	}
}
