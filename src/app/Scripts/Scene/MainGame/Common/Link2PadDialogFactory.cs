/*
 * Builds an OK message dialog prompting account linking with the 連動前 message text; its OK callback
 * does nothing, and the default back-key action is set on the dialog.
 */
using UnityEngine;
using briteren;
using briteren.framework;
using briteren.framework.seat;
using app.data;
using app.ui;
using ui = app.ui;


namespace app.scene.maingame.common
{
	/// <summary>
	/// 連動ダイアログファクトリ
	/// </summary>
	public static class Link2PadDialogFactory
	{
		#region ダイアログ作成
		/// <summary>
		/// パズドラ連動を促すダイアログ作成
		/// </summary>
		public static ui.parts.dialog.Dialog パズドラ連動を促すダイアログ作成()
		{
			return ui.OKボタン付きダイアログファクトリ.メッセージダイアログ作成("パズドラと連動しよう"
				       , null
				       , Messages.GetMessage("連動前")
				       , () => { //ボタンCB
					       
				       }, null
				       , true)
				.setupDefaultBackKeyAction ();
		}
		#endregion


	}
}
