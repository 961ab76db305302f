using briteren.framework.request;

namespace briteren.framework.overlay.dialog
{
	/// <summary>
	/// ダイアログ(ダイアログ管理から扱う操作).
	/// </summary>
	public interface IDialog
	{
		/// <summary>
		/// ビジー状態か
		/// </summary>
		bool isBusy { get; }

		/// <summary>
		/// BACKキー処理
		/// </summary>
		void onBackKey();

		/// <summary>
		/// ダイアログ表示リクエスト
		/// </summary>
		RequestComponent requestForOpen( float delay = 0.0f );

		/// <summary>
		/// ダイアログ破棄リクエスト
		/// </summary>
		RequestComponent requestForClose( bool destroyOnClose = true );
	}
}
