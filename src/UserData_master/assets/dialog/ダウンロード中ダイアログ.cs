/*
 * Dialog that stacks a named frame, a message title, a looping LoadingAnimation and a
 * ProgressGauge bound to the given reactive value and maximum.
 */
using app.ui.dialog.parts;
using app.ui.parts;

namespace app.ui.dialog
{
	public class ダウンロード中ダイアログ : Dialog
	{
		public static ダウンロード中ダイアログ create()
		{
			return create<ダウンロード中ダイアログ>();
		}

		public ダウンロード中ダイアログ setup(UniRx.ReactiveProperty<int> currentValue, int maxValue)
		{
			// The frame is stored in the inherited _frame field.
			_frame = Frame.create(gameObject, frame =>
			{
				frame
				.setupNeme("データダウンロード")
				.setupTitle(Messages.GetMessage("追加データダウンロード/タイトル"))
				.setupContent(anchor => {
					return LoadingAnimation.create(anchor);
				})
				.setupContent(anchor => {
					return ProgressGauge.create(anchor).setup(currentValue, maxValue);
				});
			});
			return this;
		}
	}
}
