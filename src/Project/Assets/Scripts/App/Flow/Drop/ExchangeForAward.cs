/*
 * Runs a drop-for-award exchange: a confirmation dialog, then the exchange API call, then updating
 * local drop and award state, then a follow-up that depends on the award type. Wallpaper awards
 * continue into GetWallpaper, while dungeon and monster awards show a success dialog. API failures
 * go to the inherited default error handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using briteren.framework.flow;
using briteren.framework;
using briteren.framework.scene;
using briteren.framework.web.api.tornado;
using app.data.drop.award;
using app.data;
using app.web;
using system.extentions;
using app.ui;
using app.ui.parts.dialog;
using Messages = data.Messages;

namespace app.flow.drop
{
	/// <summary>
	/// 景品交換
	/// </summary>
	public class ExchangeForAward : ApiErrorDefaultFlow
	{
		protected Award _award;

		protected System.Action _onExchange;

		public static ExchangeForAward create(
			Award award,
			System.Action onExchange
		)
		{
			Debug.Assert(award != null);
			var self = InstanciateFlow<ExchangeForAward>();
			self._award = award;
			self._onExchange = onExchange;
			return self;
		}

		//---------------------------------------------------------

		public ExchangeForAward start()
		{
			交換確認ダイアログ作成();
			return this;
		}

		private IEnumerator 交換()
		{
			Debug.Log("交換");
			// The price is sent as the award's drops value in text form, together with its daid.
			var price = _award.drops.ToString();
			var daid = _award.daid;
			var api = ApiCatalog.ドロップ交換(daid, price);
			api.Subscribe(
				response =>
				{
					StartCoroutine(交換成功(response));
				},
				error =>
				{
					StartCoroutine(交換エラー(error));
				}
			);
			yield return WaitComplete(api);
		}

		protected virtual IEnumerator 交換成功(app.web.api.pr_exchange_drop.Response response)
		{
			Debug.Log("交換成功");
			briteren.framework.Managers.soundManager.requestPlay(SoundResourcesList.Type.ドロップ交換);
			// The server's drop data and exchanged award id list replace the local ones wholesale.
			// Duplicate ids in response.daward collapse in the HashSet.
			var drops = app.data.Drops.create(response.drop);
			DataInterface.drops.SetValueAndForceNotify(drops);

			var daward = new System.Collections.Generic.HashSet<int>();
			foreach (var id in response.daward)
			{
				daward.Add(id);
			}
			DataInterface.daward = daward;

			// The callback runs after local state is updated and before any follow-up download or
			// dialog.
			if (_onExchange != null)
			{
				_onExchange();
			}

			// A wallpaper exchange waits for the whole download-and-save flow, then closes this
			// flow.
			if (_award is Wallpaper)
			{
				//通信に入る
				yield return WaitComplete(GetWallpaper.create(_award as Wallpaper).start());
				Close();
			}

			if (_award is Dungeon)
			{
				var title = "";
				var body = Messages.GetMessage("ダンジョンGET!!");
				// For dungeons and monsters, the flow closes when the success dialog's OK is
				// pressed.
				this.交換成功ダイアログ作成(title, body, () => { });
			}

			if (_award is Monster)
			{
				var title = "";
				var body = Messages.GetMessage("モンスターGET!!");
				this.交換成功ダイアログ作成(title, body, () => { });
			}

			yield return null;
		}

		private IEnumerator 交換エラー(System.Exception error)
		{
			Debug.Log("交換エラー");
			// Reuses ApiErrorDefaultFlow's handler; for example, an authentication error triggers
			// a fresh login.
			yield return WaitComplete(デフォルトエラー処理(error));
		}

		private Dialog 交換確認ダイアログ作成()
		{
			return YesNoボタン付きダイアログファクトリ.ダイアログ作成<scene.maingame.menu.drop.DialogContent>
			(
				scene.maingame.menu.drop.DialogContent.prefabPath,
				"交換確認ダイアログ",
				_award.name,
				(content) =>
				{
					content.setup(_award);
				},
				() =>
				{
					StartCoroutine(交換());
				},
				() =>
				{
					// Choosing No closes the flow without any API call.
					Close();
				},
				true
			).setupDefaultBackKeyAction();
		}

		protected Dialog 交換成功ダイアログ作成(string title, string body, System.Action action = null)
		{
			return OKボタン付きダイアログファクトリ.メッセージダイアログ作成("交換成功ダイアログ", title, body,
					() =>
					{
						if (action != null)
						{
							action();
						}
						Close();
					},
					null,
					true
				).setupDefaultBackKeyAction();
		}
	}
}
