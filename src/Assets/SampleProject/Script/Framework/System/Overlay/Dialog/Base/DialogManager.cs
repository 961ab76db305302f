/*
 * Queues dialogs and shows them one at a time. createDialog builds each dialog under the inactive
 * stack object, where it stays hidden. A coroutine started in Start moves the first queued dialog
 * under this manager, opens it and waits. The next dialog is taken only after the current one
 * compares equal to null, which for a Unity object includes having been destroyed. Back-key events
 * reach only the dialog on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using briteren.framework;
using briteren.framework.util.game;
using briteren.framework.request;
using uobject = UnityEngine.Object;

namespace briteren.framework.overlay.dialog
{
	/// <summary>
	/// ダイアログ管理.
	/// </summary>
	public class DialogManager : RequestExecutor
	{
		[SerializeField]
        private DialogShade _dialogShade;

		[SerializeField]
		private DialogStack _dialogStack;
        private DialogShade dialogShade{ get{ return _dialogShade; } }
		public DialogStack dialogStack{ get{ return _dialogStack; } }

		private Dialog _currentDialog;

		public TDialog createDialog< TDialog >() where TDialog : Dialog
		{
			// Each dialog gets its own empty child object of the stack, named after the dialog
			// type, so the stack's child count also counts queued dialogs in isDialogExist.
			var ダイアログ = dialogStack.gameObject.createEmptyGameObject( typeof( TDialog ).Name ).AddComponent< TDialog >();
            dialogShade.getLock( ダイアログ );
			return ダイアログ;
		}

		public void clean()
		{
			if( _currentDialog != null )
			{
				uobject.Destroy( _currentDialog.gameObject );
			}
			dialogStack.allDialogDestroy();
		}

		/// <summary>
		/// ダイアログがオーバーレイ存在するか.
		/// </summary>
		public bool isDialogExist()
        {
			return ( _currentDialog != null ) || ( this.dialogStack.transform.childCount != 0 );
		}

		public void Start()
		{
			// Children of an inactive object are inactive in the hierarchy, so dialogs waiting in
			// the stack stay hidden until they are reparented below this manager.
			this.dialogStack.gameObject.SetActive( false );
			StartCoroutine( manage() );
		}

		IEnumerator manage()
		{
			for(;;)
			{
				// ダイアログを開いていなかったら
				if( _currentDialog == null )
				{
					// ダイアログが溜まっている
					if( dialogStack.isEmpty == false )
					{
						// 新規にダイアログを開く
						Managers.inputManager.reflesh();
						var dialog = dialogStack.first;
						_currentDialog = dialog;
						dialog.transform.SetParent( this.transform );
                        dialog.transform.localScale = new Vector3( 0, 0, 0 );
						dialog.requestForOpen(0);
						yield return wait( dialog );
						// 少し休ませてあげた方がAnimationの予兆が消えて良い気がする
						yield return wait( 0.25f );
					}
				}
				yield return null;
			}
		}

		/// <summary>
		/// BACKキーイベント通知
		/// </summary>
		public void onBackKey()
		{
			if( _currentDialog != null )
			{
				// ダイアログがビジー状態だったら
				if( _currentDialog.isBusy )
				{
					Debug.Log( "バックキー処理: 無視(ダイアログビジー状態)" );
				}
				// ダイアログがビジー状態でない
				else
				{
					Debug.Log( "バックキー処理: ダイアログに伝達" );
					_currentDialog.onBackKey();
				}
			}
		}
	}
}
