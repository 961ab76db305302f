/*
 * Base component for overlay dialogs. Its busy flag, back-key handler and open and close requests
 * all throw NotSupportedException, so each concrete dialog must override them before DialogManager
 * calls them. The input-blocking panel is provided here and is ready to use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using briteren.framework;
using briteren.framework.util.game;
using briteren.framework.input;
using briteren.framework.request;

namespace briteren.framework.overlay.dialog
{
	/// <summary>
	/// ダイアログ.
	/// </summary>
	public class Dialog : util.CoroutineBehaviour, IDialog
	{
		/// <summary>
		/// ビジー状態か
		/// </summary>
		public virtual bool isBusy
		{
			get{ throw new NotSupportedException(); }
		}

		/// <summary>
		/// BACKキー処理
		/// </summary>
		public virtual void onBackKey()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// ダイアログ表示リクエスト
		/// </summary>
		public virtual RequestComponent requestForOpen( float delay = 0.0f )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// ダイアログ破棄リクエスト
		/// </summary>
		public virtual RequestComponent requestForClose( bool destroyOnClose = true )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// 操作禁止パネル
		/// </summary>
		protected BlockingPanel _blockingPanel;

		/// <summary>
		/// 操作禁止パネル取得
		/// </summary>
		public BlockingPanel inputBlocking
		{
			// The panel is created on first access and reused after that; if the game object is
			// gone and no panel exists yet, this returns null.
			get
			{
				if( _blockingPanel == null && this.gameObject != null )
				{
					_blockingPanel = BlockingPanel.create( gameObject );
				}
				return _blockingPanel;
			}
		}
	}
}
