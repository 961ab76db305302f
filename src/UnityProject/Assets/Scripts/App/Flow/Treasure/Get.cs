/*
 * Claims a treasure point through the pr_get_treasure API and plays the result. start locks input,
 * registers the flow in the drawer manager's getting locks and calls the API. On success it runs
 * the drawer's animation, updates treasure data and shows a stamp dialog, then an award dialog
 * when one was earned, before closing. On failure it releases the lock and passes the error to the
 * default error handling. _lock is shared by both paths and disposed by whichever runs.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using briteren;
using briteren.framework;
using briteren.framework.flow;
using briteren.framework.util;
using app.data;
using app.data.treasure.award;
using app.ui;
using app.ui.parts.dialog;
using app.web.api;
using app.web.api.error;
using app.scene.maingame.menu.treasure;


namespace app.flow.treasure
{
	public class Get : ApiErrorDefaultFlow
	{
		TreasurePointDrawer _treasurePointDrawer;

		Lock _lock;

		TreasurePoint treasurePoint
		{
			get { return _treasurePointDrawer.data; }
		}

		public static Get create(TreasurePointDrawer treasurePointDrawer)
		{
			Get flow = InstanciateFlow<Get>();
			flow._treasurePointDrawer = treasurePointDrawer;
			return flow;
		}

		public Get start()
		{
			// The lock stays held until the error callback or the success coroutine disposes it,
			// so input stays blocked during the drawer's get animation.
			_lock = Managers.inputManager.inputLock(gameObject, 5f);
			TreasureDrawerManager.instance.treasureGettingLocks.get(gameObject);
			StartCoroutine(トレジャー取得());
			return this;
		}

		public IEnumerator トレジャー取得()
		{
			string map_id = treasurePoint.map_id;
			int stype = treasurePoint.stampType;
			pr_get_treasure api = ApiCatalog.トレジャー取得(map_id, stype);

			api.Subscribe<pr_get_treasure.Response>(
				(response) => {
					StartCoroutine(トレジャー取得成功(response, stype));
				},
				(error) => {
					if (_lock != null) {
						_lock.Dispose();
					}
					StartCoroutine(トレジャー取得エラー(error));
				});

			// Waits only for the API request; the success or error coroutine started from the
			// callbacks keeps running on its own.
			yield return WaitComplete(api);
		}

		public IEnumerator トレジャー取得エラー(Exception error)
		{
			Debug.Log("トレジャー取得エラー");
			_treasurePointDrawer.トレジャー取得エラー時処理();

			// Only the hash-mismatch error touches the search cache; other errors go straight to
			// the default handling.
			if (error is トレジャー取得失敗ハッシュ不一致エラー) {
				Search search = LocalSaveManager.cache.search;
				search.lastSearchDateTime = null;
			}

			yield return WaitComplete(デフォルトエラー処理(error));
		}

		public IEnumerator トレジャー取得成功(pr_get_treasure.Response response, int stype)
		{
			Debug.Log("トレジャー取得成功");
			_treasurePointDrawer.トレジャー取得成功時処理();
			yield return StartCoroutine(_treasurePointDrawer.トレジャー取得演出());

			// Read before onChangeTreasures replaces the treasure data, so it holds the count
			// before this get; for example, 2 here makes the stamp effect receive 3.
			int prevStampCount = DataInterface.treasures.Value[stype];
			DataManager.onChangeTreasures(response.tre);
			// A ga of 1 sets awardGet, which decides the award sound, the shade and the award
			// dialog.
			bool awardGet = response.ga == 1;
			DataInterface.getTreasurePoints.Add(treasurePoint.treasurePointID);

			if (_lock != null) {
				_lock.Dispose();
			}

			yield return StartCoroutine(スタンプ取得演出を行う(stype, prevStampCount, awardGet));

			if (awardGet) {
				Managers.soundManager.requestPlay(SoundResourcesList.Type.トレジャー報酬入手時ジングル, null);
				var dialog = トレジャー報酬獲得ダイアログ作成();
				while (dialog != null) {
					yield return null;
				}
			}

			Close();
			yield return null;
		}

		IEnumerator スタンプ取得演出を行う(int stype, int prevStampCount, bool awardGet)
		{
			var dialog = トレジャーダイアログ作成(stype, prevStampCount, awardGet);
			while (dialog != null) {
				yield return null;
			}
		}


		#region ダイアログ
		//トレジャーダイアログ
		Dialog トレジャーダイアログ作成(int stype, int prevStampCount, bool awardGet)
		{
			return Dialog.create(
				(Dialog dialog) =>
				{
					dialog.setupNeme("トレジャーダイアログ").setupWidth(600f);

					RectOffset padding = dialog.getPadding();
					padding.right = 15;
					padding.left = 15;
					padding.bottom = 5;
					dialog.setPadding(padding);

					dialog.GetComponent<VerticalLayoutGroup>().childForceExpandWidth = true;
					dialog.GetComponent<VerticalLayoutGroup>().childForceExpandHeight = false;

					dialog.setupContent<ListViewItem>(
						(content) => {
							// Takes the first enabled award whose taid equals the stamp type;
							// ToList()[0] throws if none matches.
							Award award = DataInterface.masterData.treasureAwards.enables()
								.Where(item => item.taid == stype)
								.ToList()[0];
							content.setup(award, prevStampCount);
							// The stamp effect is attached as the open callback, so it runs once
							// the dialog has opened and closes the dialog itself when finished.
							dialog._onOpend = (bool opened) => {
								return スタンプ獲得演出(content, prevStampCount, awardGet, dialog);
							};
						}, ListViewItem.prefabPath, true);
				});
		}


		//トレジャー報酬獲得ダイアログ
		Dialog トレジャー報酬獲得ダイアログ作成()
		{
			return OKボタン付きダイアログファクトリ.メッセージダイアログ作成("トレジャー報酬獲得ダイアログ作成"
				       , null
				       , Messages.GetMessage("ダンジョンGET!!")
				       , () =>
				       { //OKボタンCB
					       Close();
				       }, null
				       , true)
				.setupDefaultBackKeyAction();
		}
		#endregion


		IEnumerator スタンプ獲得演出(ListViewItem listViewItem, int prevStampCount, bool awardGet, Dialog dialog)
		{
			Debug.Log("スタンプ獲得演出開始");
			yield return new WaitForSeconds(0.5f);
			// Passes the new stamp count, prevStampCount + 1, to the item's effect.
			yield return StartCoroutine(listViewItem.getEffect(prevStampCount + 1));

			if (awardGet) {
				Managers.soundManager.requestPlay(SoundResourcesList.Type.報酬獲得, null);
				listViewItem.shade.gameObject.SetActive(true);
				yield return new WaitForSeconds(0.75f);
			}

			yield return new WaitForSeconds(0.25f);
			Debug.Log("スタンプ獲得演出終了");
			// Closing here ends the wait loop in スタンプ取得演出を行う, which lets the success coroutine go
			// on.
			dialog.requestForClose(true);
		}
	}
}
