/*
 * Brings all six master tables up to date in a fixed order by chaining one download flow per
 * table. Each flow is given its target version from the version record passed to start.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using LitJson;
using briteren.framework.flow;
using System;
using app.web.api;
using app.data;
using app.data.drop;

namespace app.flow {
    public class SyncMasterData : Flow<Unit> {
        public static SyncMasterData create () {
            return InstanciateFlow <SyncMasterData>();
        }

        public SyncMasterData start (MasterData.Version version) {
            StartCoroutine (マスターデータ同期 (version));
            return this;
        }

        IEnumerator マスターデータ同期 (MasterData.Version version) {
            Debug.Log ("マスターデータ同期: 開始");
            // SelectMany starts each flow only after the previous one emits, in the order cards,
            // drop awards, treasure awards, beacons, monsters, achievements. An error from any
            // flow ends the chain, later flows never start, and the error goes to onError.
            Observable.Return ((Unit)null)
                .SelectMany (_ => カードデータ取得フロー.create (gameObject).start (version.cardVersion))
                .SelectMany (_ => ドロップ報酬一覧取得フロー.create (gameObject).start (version.dropAwardsVersion))
                .SelectMany (_ => トレジャー報酬一覧取得フロー.create (gameObject).start (version.treasureAwardsVersion))
                .SelectMany (_ => ビーコンデータ一覧取得フロー.create (gameObject).start (version.beaconDataVersion))
                .SelectMany (_ => モンスター一覧取得フロー.create (gameObject).start (version.monstersVersion))
                .SelectMany (_ => 達成報酬一覧取得フロー.create (gameObject).start (version.achievementsVersion))
                .Subscribe (
                   response => {
                       Debug.Log ("マスターデータ同期: 完了");
                       onSuccess (null);
                   },
                   (Exception error) => {
                       Debug.LogError ("マスターデータ同期: 失敗");
                       onError (error);
                   }
               ).AddTo (gameObject);
            // Completion is reported by the callbacks, not by this coroutine.
            yield return null;
        }
    }
}
