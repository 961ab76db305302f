/*
 * Receives the attachment of one mail after a Yes/No confirmation. Yes calls the attachment API;
 * No or the back key reopens the mail through Read and closes this flow. On success the stored
 * drops are replaced when the response carries drops, the mail is marked received, the list item
 * is refreshed and a result dialog appears. Two known error types get their own dialogs, and every
 * other error goes to the default handling. Each result dialog, by OK or by back key, ends by
 * closing the flow.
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
using app.data;

namespace app.flow.mail
{
	public class ReceiveItem : ApiErrorDefaultFlow
	{
		ListViewItem _listViewItem;
		app.data.Mail	mail { get { return _listViewItem._mail; } }

		public static app.flow.mail.ReceiveItem create (ListViewItem listViewItem)
		{
			Debug.Assert(listViewItem != null);
			
			app.flow.mail.ReceiveItem flow = briteren.framework.flow.Flow.InstanciateFlow<app.flow.mail.ReceiveItem> ();
			flow._listViewItem = listViewItem;
			
			return flow;
		}
		
		public ReceiveItem start ()
		{
			// Input on the mail menu stays blocked through a lock bound to this flow's gameObject.
			_listViewItem.menu.inputBlocking.createLock(gameObject);

			StartCoroutine (メール添付アイテム取得確認());
			
			return this;
		}
		
		IEnumerator メール添付アイテム取得確認 ()
		{
			メール添付アイテム取得確認ダイアログの作成();
			
			yield return null;
		}
		
		IEnumerator メール添付アイテム取得 ()
		{
			Debug.Log("メール添付アイテム取得");
			
			var api = ApiCatalog.メール添付アイテム取得(mail.mid);
			api.Subscribe (
				(pr_get_user_mail_item.Response response) => {
					StartCoroutine (メール添付アイテム取得成功(response));
				},
				(Exception error) => {
					StartCoroutine (メール添付アイテム取得エラー (error));
				}
			);
			yield return WaitComplete(api);
		}
		
		IEnumerator メール添付アイテム取得成功 (pr_get_user_mail_item.Response response)
		{
			Debug.Log("メール添付アイテム取得成功");
			
			// A null drop leaves the stored drops untouched.
			if (response.drop != null) {
				var drops = Drops.create(response.drop);
				DataInterface.drops.SetValueAndForceNotify(drops);
			}
			
			var mails = app.data.DataInterface.mails.Value;
			// The flag is set on the Mail object itself, and the unchanged collection is
			// force-notified so that observers of mails pick up the change.
			mail.添付物受け取り済み = true;
			app.data.DataInterface.mails.SetValueAndForceNotify(mails);
			
			// Refreshes the list row so it reflects the received state before the success dialog
			// shows.
			_listViewItem.update();
			
			メール添付アイテム取得成功ダイアログの作成();
			
			yield return null;
		}
		
		IEnumerator メール添付アイテム取得エラー (Exception error)
		{
			Debug.Log("メール添付アイテム取得エラー");
			
			// The two known error types show their own dialog and skip the default handling; the
			// flow then stays open until that dialog's OK or back key closes it.
			if (error is app.web.api.error.メール添付アイテム数上限エラー) {
				メール添付アイテム数上限エラーダイアログの作成();
			} else if (error is app.web.api.error.メール添付アイテム受取済み) {
				メール添付アイテム受取済みダイアログの作成();
			} else {
				yield return WaitComplete(デフォルトエラー処理 (error));
			}
			
			yield return null;
		}
		
		IEnumerator メール一覧に戻る ()
		{
			Debug.Log("メール一覧に戻る");
			
			Close ();
			
			yield return null;
		}
		
		IEnumerator 開いているメールに戻る ()
		{
			Debug.Log("開いているメールに戻る");
			
			Read.create(_listViewItem).start();
			
			Close ();
			
			yield return null;
		}
		
		Dialog メール添付アイテム取得確認ダイアログの作成 ()
		{
			Dialog dialog = app.ui.YesNoボタン付きダイアログファクトリ.メッセージダイアログ作成(
				"メール添付アイテム受け取り確認",
				null,
				Messages.GetMessage("メール添付アイテム受け取り確認/文言"),
				() => {
					StartCoroutine(メール添付アイテム取得());
				},
				() => {
					StartCoroutine(開いているメールに戻る());
				},
				true
			);
			// Same outcome as the No button but done inline: the mail is reopened through Read and
			// this flow closes.
			dialog.setupBackKeyAction(() => {
				Managers.soundManager.requestPlay (SoundResourcesList.Type.キャンセル, null);
				
				dialog.requestForClose (true);
				
				Read.create(_listViewItem).start();
				Close();
			});
			
			return dialog;
		}
		
		Dialog メール添付アイテム取得成功ダイアログの作成 ()
		{
			Dialog dialog = app.ui.OKボタン付きダイアログファクトリ.メッセージダイアログ作成(
				"メール添付アイテム受け取り成功",
				null,
				Messages.GetMessage("メール添付アイテム受け取り成功/文言"),
				() => {
					StartCoroutine(メール一覧に戻る());
				},
				null,
				true
			);
			dialog.setupBackKeyAction(() => {
				Managers.soundManager.requestPlay (SoundResourcesList.Type.キャンセル, null);
				
				dialog.requestForClose (true);
				
				StartCoroutine(メール一覧に戻る());
			});
			
			return dialog;
		}
		
		Dialog メール添付アイテム数上限エラーダイアログの作成 ()
		{
			Dialog dialog = app.ui.OKボタン付きダイアログファクトリ.メッセージダイアログ作成(
				"メール添付アイテム数上限エラー",
				null,
				Messages.GetMessage("メール添付アイテム数上限エラー/文言"),
				() => {
					StartCoroutine(メール一覧に戻る());
				},
				null,
				true
			);
			dialog.setupBackKeyAction(() => {
				Managers.soundManager.requestPlay (SoundResourcesList.Type.キャンセル, null);
				
				dialog.requestForClose (true);
				
				StartCoroutine(メール一覧に戻る());
			});
			
			return dialog;
		}
		
		Dialog メール添付アイテム受取済みダイアログの作成 ()
		{
			Dialog dialog = app.ui.OKボタン付きダイアログファクトリ.メッセージダイアログ作成(
				"メール添付アイテム受取済み",
				Messages.GetMessage("メール添付アイテム受取済み"),
				Messages.GetMessage("メール添付アイテム受取済み/文言"),
				() => {
					StartCoroutine(メール一覧に戻る());
				},
				null,
				true
			);
			dialog.setupBackKeyAction(() => {
				Managers.soundManager.requestPlay (SoundResourcesList.Type.キャンセル, null);
				
				dialog.requestForClose (true);
				
				StartCoroutine(メール一覧に戻る());
			});
			
			return dialog;
		}
	}
}
