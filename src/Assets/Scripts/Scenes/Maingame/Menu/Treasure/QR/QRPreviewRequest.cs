/*
 * Fetches the code for one list entry and shows it in a dialog. setup stores the entry, then start
 * runs a coroutine that calls コード取得 with its スタンプタイプ. On success, a QRPreview dialog is built from
 * the entry's 報酬名 and 使用期限日時 plus the returned px_code and qrv.
 */
using briteren.framework.request;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using app.ui.dialog;
using app.sound;
using app.ui.dialog.parts;

namespace app.scene.maingame.menu.treasure.qr
{
	public class QRPreviewRequest : app.util.Behaviour
	{
		private ListViewItem.Data _data;
		
		public QRPreviewRequest setup(ListViewItem.Data data) {
			_data = data;
			return this;
		}

		public QRPreviewRequest start() {
			StartCoroutine(実行());
			return this;
		}

		private IEnumerator 実行() {
			var api = app.web.api.ApiCatalog.コード取得(_data.スタンプタイプ);
			api.AsObservable().Subscribe(
				response => {
					QRダイアログ表示(response);
				},
				error => {
					App.apiManager.onError(error);
				}
			).AddTo(gameObject);
			// The coroutine does not wait on the API. It ends after a single yield, and the
			// subscribed handlers run on their own.
			yield return null;
		}
		
		private void QRダイアログ表示(app.web.api.pr_get_px_code.Response response) {
			QRダイアログ作成(
				_data.報酬名,
				_data.使用期限日時,
				response.px_code,
				response.qrv
			);
		}

		private Dialog QRダイアログ作成(string title, DateTime expiration, string code, int version) {
			return app.ui.dialog.OKボタン付きダイアログ.create()
				.setup("QRダイアログ", Messages.GetMessage("QR付きトレジャーGET"), frame => {
					frame.setupContent<QRPreview>(anchor => {
						return QRPreview.create(anchor)
							.setup(code, version, expiration);
					});
				}, () => {
					// The second callback destroys this QRPreviewRequest component, not its
					// GameObject.
					Destroy(this);
				});
		}
	}
}
