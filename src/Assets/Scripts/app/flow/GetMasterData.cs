/*
 * Downloads three master-data sets one after another (cards, drop awards, treasure awards), each
 * through its own child flow given the matching version from the argument. The outcome is reported
 * through the flow's onSuccess or onError.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using briteren.framework;
using UniRx;

namespace app.flow
{
	public class GetMasterData : briteren.framework.flow.Flow<UniRx.Unit>
	{
		public static GetMasterData create ()
		{
			return briteren.framework.flow.Flow.InstanciateFlow<GetMasterData> ();
		}
		
		public GetMasterData start (app.data.MasterData.Version version)
		{
			StartCoroutine(マスターデータダウンロード(version));
			
			return this;
		}
		
		IEnumerator マスターデータダウンロード (app.data.MasterData.Version version)
		{
			Debug.Log("マスターデータダウンロード: 開始");
			
			// SelectMany starts each child flow only after the previous one emits, so an error in
			// any of them skips the remaining downloads and goes straight to onError; AddTo ends
			// the subscription together with this gameObject.
			Observable.Return(Unit.Default)
				.SelectMany(_ => カードデータ取得フロー.create(gameObject).start(version.cardVersion))
				.SelectMany(_ => ドロップ報酬一覧取得フロー.create(gameObject).start(version.dropAwardsVersion))
				.SelectMany(_ => トレジャー報酬一覧取得フロー.create(gameObject).start(version.treasureAwardsVersion))
				.Subscribe(response => {
					Debug.Log("マスターデータダウンロード: 完了");
					
					onSuccess(null);
				}, error => {
					Debug.Log("マスターデータダウンロード: 失敗");
					
					onError(error);
				})
				.AddTo(gameObject);
			
			yield return null;
		}
	}
}
