/*
 * Deletes one mail shown in the mail list after a Yes/No confirmation: Yes calls the delete API,
 * while No or the back key reopens the mail through the Read flow and closes this one. On success
 * the mail is removed from the shared mail collection, the list item slides out, and the flow
 * closes once the item is gone; errors pass to the default error handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using briteren.framework;
using app.ui.parts.dialog;
using app.web.api;
using app.scene.maingame.menu.mail;
using app.ui;
using UniRx;

namespace app.flow.mail
{
	public class Delete : ApiErrorDefaultFlow
	{
		ListViewItem _listViewItem;
		app.data.Mail	mail { get { return _listViewItem._mail; } }

		public static app.flow.mail.Delete create (ListViewItem listViewItem)
		{
			app.flow.mail.Delete flow = briteren.framework.flow.Flow.InstanciateFlow<app.flow.mail.Delete> ();
			flow._listViewItem = listViewItem;
			
			return flow;
		}
		
		public Delete start ()
		{
			// The input lock on the mail menu is bound to this flow's gameObject.
			_listViewItem.menu.inputBlocking.createLock(gameObject);

			StartCoroutine (メール削除確認());
			
			return this;
		}
		
		IEnumerator メール削除確認 ()
		{
			メール削除確認ダイアログの作成();
			
			yield return null;
		}
		
		IEnumerator メールの削除 ()
		{
			var api = ApiCatalog.メール削除(
				mail.mid,
				0
			);
			api.Subscribe (
				(pr_delete_user_mail.Response response) => {
					StartCoroutine (メール削除成功());
				},
				(Exception error) => {
					StartCoroutine (メール削除エラー (error));
				}
			);
			yield return WaitComplete(api);
		}
		
		IEnumerator メール削除成功 ()
		{
			Debug.Log("メール削除成功");
			
			var mails = app.data.DataInterface.mails.Value;
			// The same Mails instance is changed in place, so the forced notify is needed for
			// subscribers to see the removal; UniRx's ReactiveProperty raises no change when an
			// equal reference is set.
			mails._.Remove(mail.mid);
			app.data.DataInterface.mails.SetValueAndForceNotify(mails);
			
			StartCoroutine (メール削除演出());
			
			yield return null;
		}
		
		IEnumerator メール削除演出 ()
		{
			Debug.Log("メール削除演出");
			
			_listViewItem.requestForSlideOut();
			// Polls every frame until the slid-out item reference compares equal to null, and only
			// then closes.
			while (_listViewItem != null) {
				yield return null;
			}
			
			StartCoroutine(メール一覧に戻る());
			
			yield return null;
		}
		
		IEnumerator メール削除エラー (Exception error)
		{
			// On this error type the whole mail list is replaced with an empty Mails before the
			// default handling runs.
			if (error is app.web.api.error.予期せぬエラー) {
				app.data.DataInterface.mails.SetValueAndForceNotify(new app.data.Mails());
			}
			
			yield return WaitComplete(デフォルトエラー処理 (error));
		}
		
		IEnumerator 開いているメールに戻る ()
		{
			Debug.Log("開いているメールに戻る");
			
			Read.create(_listViewItem).start();
			
			Close ();
			
			yield return null;
		}
		
		IEnumerator メール一覧に戻る ()
		{
			Debug.Log("メール一覧に戻る");
			
			Close ();
			
			yield return null;
		}
		
		Dialog メール削除確認ダイアログの作成 ()
		{
			Dialog dialog = app.ui.YesNoボタン付きダイアログファクトリ.メッセージダイアログ作成(
				"メール削除確認ダイアログ",
				Messages.GetMessage("メールの削除"),
				Messages.GetMessage("メールの削除/文言"),
				() => {
					StartCoroutine(メールの削除());
				},
				() => {
					StartCoroutine(開いているメールに戻る());
				},
				true
			);
			dialog.setupBackKeyAction(() => {
				Managers.soundManager.requestPlay (SoundResourcesList.Type.キャンセル, null);
				
				dialog.requestForClose (true);
				
				StartCoroutine(開いているメールに戻る());
			});
			
			return dialog;
		}
	}
}
