/*
 * Shows a date-change notice with an OK button while holding the framework critical-section lock
 * on this flow's GameObject. Pressing OK clears all dialogs and starts a title-jump request, and
 * the main routine waits until the GameObject is destroyed.
 */
namespace app.flow {
	/**
	 * 日付変更フロー
	 * app.flow.DateChange
	 */
	using System.Collections;

	public class DateChange : briteren.framework.flow.Flow {
		/** Open
		 */
		public static app.flow.DateChange open() {
			return create().start();
		}

		public static app.flow.DateChange create() {
			return app.flow.DateChange.InstanciateFlow<app.flow.DateChange>();
		}

		// day change flow
		private app.flow.DateChange start() {
			StartCoroutine(run());

			return this;
		}

		// routine
		private IEnumerator run() {
			//Pause無効/IsCriticalSection
			Framework.criticalSectionLock(this.gameObject);

			//「OK=>日付変更ダイアログ」表示
			this.日付変更ダイアログの作成();

			//解除される迄待機
			while (this.gameObject != null) {
				yield return null;
			}

			yield return null;
		}

		//日付変更ダイアログの作成
		private app.ui.dialog.Dialog 日付変更ダイアログの作成() {
			return app.ui.dialog.OKボタン付きダイアログ.create()
				.setup(
					"日付変更",
					null,
					Messages.GetMessage("日付変更/文言"),
					()=>{
						briteren.framework.Managers.overlayManager.dialogManager.clean();
						this.StartCoroutine(this.日付変更処理());
					},
					null,
					true
				);
		}

		//日付変更処理
		private IEnumerator 日付変更処理() {
			// Requests the jump, then yields forever so this coroutine stays alive until the
			// flow's GameObject goes away.
			App.RequestJumpToTitle();
			while (true) yield return null;
		}

	}
}
