/*
 * Finds the DialogManager among its children, including inactive ones. The search runs again on
 * every access.
 */
using UnityEngine;

using briteren.framework.overlay.dialog;

namespace briteren.framework.overlay
{
	/// <summary>
	/// オーバーレイ管理.
	/// </summary>
	public class OverlayManager : util.CoroutineBehaviour
	{
		/// <summary>
		/// ダイアログ管理.
		/// </summary>
		public DialogManager dialogManager
		{
			get{ return GetComponentInChildren<DialogManager>( true ); }
		}
	}
}
