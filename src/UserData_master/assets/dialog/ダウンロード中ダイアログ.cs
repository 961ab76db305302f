using app.ui.dialog.parts;
using app.ui.parts;

namespace app.ui.dialog
{
	public class ダウンロード中ダイアログ : Dialog
	{
		public static ダウンロード中ダイアログ create()
		{
			var dialog = create<ダウンロード中ダイアログ>();
			return dialog;
		}

		public ダウンロード中ダイアログ setup(UniRx.ReactiveProperty<int> currentValue, int maxValue)
		{
			_frame = Frame.create(gameObject, frame =>
			{
				frame
				.setupNeme("データダウンロード")
				.setupTitle(Messages.GetMessage("追加データダウンロード/タイトル"))
				.setupContent(anchor => {
					var loadingAnimation = LoadingAnimation.create(anchor);
					return loadingAnimation;
				})
				.setupContent(anchor => {
					var progressGauge = ProgressGauge.create(anchor).setup(currentValue, maxValue);
					return progressGauge;
				});
			});
			return this;
		}
	}
}
