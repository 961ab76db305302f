using briteren.framework.common;

namespace briteren.framework.overlay.dialog
{
	/// <summary>
	/// 開くのを待っているダイアログの積み置き場(子の並び順に開く).
	/// </summary>
	public class DialogStack : Stack< Dialog >
	{
		/// <summary>
		/// 積まれているダイアログを全て破棄.
		/// </summary>
		public void allDialogDestroy()
		{
			clear();
		}
	}
}
