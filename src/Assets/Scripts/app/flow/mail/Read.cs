/*
 * Opens one mail from the mail list in a dialog, first fetching and saving its body through the
 * API when the stored body is empty. The dialog's first button depends on the attachment: an
 * unreceived attachment gets a receive button that starts ReceiveItem, and every other case gets a
 * delete button that starts Delete. The second button closes the dialog and refreshes the list
 * item. The flow calls Close right after building the dialog, leaving the buttons to drive what
 * comes next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using briteren.framework;
using app.ui.parts.dialog;
using app.web.api;
using app.scene.maingame.menu.mail;
using app.ui.parts.textView;
using app.ui.parts.button;
using app.ui;
using app.data;

namespace app.flow.mail
{
	public class Read : ApiErrorDefaultFlow
	{
		ListViewItem _listViewItem;
		app.data.Mail	mail { get { return _listViewItem._mail; } }

		public static app.flow.mail.Read create (ListViewItem listViewItem)
		{
			Debug.Assert(listViewItem != null);
			
			app.flow.mail.Read flow = briteren.framework.flow.Flow.InstanciateFlow<app.flow.mail.Read> ();
			flow._listViewItem = listViewItem;
			
			return flow;
		}
		
		public Read start ()
		{
			_listViewItem.menu.inputBlocking.createLock(gameObject);

			// A null or empty body means it has not been fetched yet; a filled body opens straight
			// away with no API call.
			if (string.IsNullOrEmpty (mail.body)) {
				StartCoroutine (メールの本文を取得());
			} else {
				StartCoroutine(メールを開く());
			}
			
			return this;
		}
		
		public IEnumerator メールの本文を取得 ()
		{
			Debug.Log("メールの本文を取得");
			
			var api = ApiCatalog.メール取得(mail.mid);
			api.Subscribe (
				(pr_get_user_mail.Response response) => {
					StartCoroutine (メール本文取得成功 (response));
				},
				(Exception error) => {
					StartCoroutine (メール本文取得エラー (error));
				}
			);
			yield return null;
		}
		
		public IEnumerator メールを開く ()
		{
			メールダイアログの作成(mail);
			
			Close ();
			
			yield return null;
		}
		
		public IEnumerator メール本文取得成功 (pr_get_user_mail.Response response)
		{
			Debug.Log("メール本文取得成功");
			
			// Saving the fetched body means the next open of this mail takes the direct path in
			// start.
			mail.body = response.body;
			mail.save();
			
			StartCoroutine (メールを開く());
			
			yield return null;
		}
		
		public IEnumerator メール本文取得エラー (Exception error)
		{
			Debug.Log("メール本文取得エラー");
			// This error type clears the whole mail list, a not-found error removes only this
			// mail, and both then fall through to the default handling.
			if (error is app.web.api.error.予期せぬエラー) {
				app.data.DataInterface.mails.SetValueAndForceNotify(new app.data.Mails());
			}
			if (error is app.web.api.error.指定されたメールが見つからなかった) {
				var mails = app.data.DataInterface.mails.Value;
				mails.remove(mail);
				app.data.DataInterface.mails.SetValueAndForceNotify(mails);
			}
			
			yield return WaitComplete(デフォルトエラー処理 (error));
		}
		
		Dialog メールダイアログの作成 (app.data.Mail mail)
		{
			return Dialog.create(dialog => {
				var title_text = mail.from;
				// The subject is used as the title when present; otherwise the sender is used.
				if (!string.IsNullOrEmpty(mail.件名)) {
					title_text = mail.件名;
				}
				var dic = dialog.setupNeme("メールダイアログ")
					.setupTitle(title_text, 38)
					.setupContent<TextView>(content => {
						var text = mail.body;
						// The note is appended only when an attachment exists and has already been
						// received.
						if (mail.添付物有り && mail.添付物受け取り済み) {
							text += "\n";
							text += "<color=yellow>※受取済みです</color>";
						}
						content.setText(text, true);
					}, TextView.prefabPath, true)
					.setupButtons(new System.Collections.Generic.List<Action<Button>>() {
						(button) => {
							// Case by case: no attachment gives delete, a received attachment
							// gives delete, and only an unreceived attachment gives receive.
							if (mail.添付物有り) {
								if (mail.添付物受け取り済み) {
									削除ボタンの設定(dialog, button);
								} else {
									添付物を受け取るボタンの設定(dialog, button);
								}
							} else {
								削除ボタンの設定(dialog, button);
							}
						},
						(button) => {
							OKボタンの設定(dialog, button);
						},
					})
					.setupBackKeyAction(() => {
						Managers.soundManager.requestPlay (SoundResourcesList.Type.キャンセル, null);
						
						dialog.requestForClose (true);
					});
			});
		}
		
		public void 添付物を受け取るボタンの設定(Dialog dialog, Button button)
		{
			button.text = Messages.GetMessage("受け取る");
			button.onTap = () => {
				dialog.requestForClose (true);
				
				ReceiveItem.create(_listViewItem).start().Open();
			};
		}
		
		public void 削除ボタンの設定(Dialog dialog, Button button)
		{
			button.text = Messages.GetMessage("削除");
			button.onTap = () => {
				dialog.requestForClose (true);
				
				app.flow.mail.Delete.create(_listViewItem).start().Open();
			};
		}
		
		public void OKボタンの設定(Dialog dialog, Button button)
		{
			button.text = Messages.GetMessage("OK");
			button.onTap = () => {
				dialog.requestForClose (true);
				
				StartCoroutine(メールボックスに戻る());
			};
		}
		
		public IEnumerator メールボックスに戻る ()
		{
			_listViewItem.update();
			
			Close ();
			
			yield return null;
		}
	}
}
