/*
 * Fetches the player's data from the server and copies it into the shared DataInterface state.
 * start launches the request coroutine. The API's success callback starts a coroutine that runs a
 * fixed sequence of sync methods, each copying one area of the response, and then reports success.
 * Every sync method catches its own exceptions and only logs them, so a broken section keeps its
 * previous state and does not stop later sections or the final onSuccess. A request failure skips
 * all syncing and forwards the error to onError.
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
    public class GetPlayerData : Flow<Unit> {
        public static GetPlayerData create () {
            return InstanciateFlow <GetPlayerData>();
        }

        public GetPlayerData start () {
            StartCoroutine (プレイヤー情報を取得 ());
            return this;
        }

        public IEnumerator プレイヤー情報を取得 (
        ) {
            Debug.Log ("プレイヤー情報を取得");
            var api = ApiCatalog.プレイヤー情報を取得 ();
            // AddTo ties the subscription to this flow's GameObject, so it is disposed when that
            // object is destroyed.
            api.Subscribe (
                //成功
                (pr_get_player_data.Response response) => {
                    StartCoroutine (プレイヤー情報取得成功 (response));
                },
                //失敗
                (Exception error) => {
                    StartCoroutine (プレイヤー情報取得エラー (error));
                }
            ).AddTo (gameObject);
            yield return wait (api);
        }

        IEnumerator プレイヤー情報取得成功 (pr_get_player_data.Response response) {
            Debug.Log ("プレイヤー情報取得成功");
            syncPlayerInfo (response);
            syncConstance (response);
            syncInfomation (response);
            syncTime (response);
            syncDropAward (response);
            syncDrops (response);
            syncTreasureAward (response);
            syncTreasures (response);
            syncActivity (response);
            syncAchievement (response);
            syncMonsterCollection (response);
            
            try {
               // A null combo bonus keeps whatever value DataInterface already holds rather than
               // clearing it.
               if (response.combob != null) {
                  DataInterface.comboBonus = response.combob;
               }
            } catch {
               Debug.LogError("同期エラー: コンボボーナス");
            }
            
            onSuccess (null);
            yield return null;
        }
        
        private void syncPlayerInfo(pr_get_player_data.Response response) {
            try {
                PadPlayerInfo padPlayerInfo = PadPlayerInfo.create(response);
                // Force-notify publishes to subscribers even when the new value equals the current
                // one.
                DataInterface.playerInfo.SetValueAndForceNotify (padPlayerInfo);
            } catch {
                Debug.LogError("同期エラー: ユーザー情報関連");
            }
        }
        
        private void syncConstance(pr_get_player_data.Response response) {
            try {
                // Copies four server-side thresholds and limits as they arrive, without range
                // checks.
                DataInterface.constance.歩きスマホに注意ダイアログ表示距離閾値 = response.wwd;
                DataInterface.constance.歩きスマホに注意ダイアログ表示時間閾値 = response.wws;
                DataInterface.constance.ビーコン検知距離 = response.bdd;
                DataInterface.constance.モンスター図鑑最大所持数 = response.mmax;
            } catch {
                Debug.LogError("同期エラー: ゲーム定数");
            }
        }
        
        private void syncInfomation(pr_get_player_data.Response response) {
            try {
               var message = InfomationAndScrollMessage.create(
                  response.mes,
                  response.smes,
                  response.nsmes
               );
               DataInterface.infomationAndScrollMessage.SetValueAndForceNotify(message);
            } catch {
               Debug.LogError("同期エラー: おしらせ、スクロールメッセージ");
            }
        }
        
        private void syncTime(pr_get_player_data.Response response) {
            try {
               // If the second conversion throws, the first time has already been stored.
               DataInterface.ts_time = response.ts_time.ToDateTime();
               DataInterface.nus_time = response.nus_time.ToDateTime();
            } catch {
               Debug.LogError("同期エラー: 各種時刻(サーチ時刻, ちかくの人サーチ時刻)");
            }
        }
        
        private void syncDrops(pr_get_player_data.Response response) {
            try {
                var drops = Drops.create(response.drop);
                DataInterface.drops.SetValueAndForceNotify(drops);
            } catch {
               Debug.LogError("同期エラー: 取得済みドロップ");
            }
        }
        
        private void syncTreasures(pr_get_player_data.Response response) {
            try {
                
                // Treasure points are set before DataManager is told about the new treasure list.
                DataInterface.getTreasurePoints = GetTreasurePoints.create(response);
                
                DataManager.onChangeTreasures(response.tre);
                
            } catch {
               Debug.LogError("同期エラー: トレジャー関連");
            }
        }
        
        private void syncDropAward(pr_get_player_data.Response response) {
            try {
                // The manager is created only on the first sync and reused afterwards, and free
                // and then unlock are applied to it on every sync.
                if (DataInterface.dropAwardManager == null) {
                    DataInterface.dropAwardManager = new app.data.drop.award.Manager();
                }
                DataInterface.dropAwardManager.free(response.daward);
                DataInterface.dropAwardManager.unlock(response.daopids);
                
            } catch {
                Debug.LogError("同期エラー: ドロップ報酬関連");
            }
        }
        
        private void syncTreasureAward(pr_get_player_data.Response response) {
            try {
                // Only ensures the treasure award manager exists; an existing instance is kept and
                // nothing from the response is applied here.
                if (DataInterface.treasureAwardManger == null) {
                    DataInterface.treasureAwardManger = new app.data.treasure.award.Manager();
                }
                
            } catch {
                Debug.LogError("同期エラー: トレジャー報酬関連");
            }
        }
        
        private void syncAchievement(pr_get_player_data.Response response) {
            try{
                // Created lazily like the award managers, and later syncs pass the new acv data to
                // the same instance.
                if (DataInterface.achievements == null) {
                    DataInterface.achievements = new Achievements();
                }
                DataInterface.achievements.set(response.acv);
            }
            catch{
                Debug.LogError(" 同期エラー: アチーブメント");
            }
        }
        
        private void syncMonsterCollection(pr_get_player_data.Response response){
            try{
                // Unlike the lazily created objects, the collection is replaced on every sync, so
                // earlier entries are dropped; if mons is null the foreach throws and the new
                // collection stays empty.
                DataInterface.monsterCollection = new MonsterCollection();
                foreach( var monster in response.mons ) {
                    // Each listed monster is added with a count of 1 by its mid.
                    DataInterface.monsterCollection.add(monster.mid,1);
                }
            }
            catch{
                Debug.LogError(" 同期エラー: モンスター図鑑");
            }
        }
        private void syncActivity(pr_get_player_data.Response response) {
            // 本日の行動
            try
            {
                 var info = new TodaysActivityInfo(){
                    movingDistance = response.dist,
                 };
                 // Plain assignment to Value rather than force-notify, so subscribers see it as a
                 // normal ReactiveProperty change.
                 DataInterface.todaysActivityInfo.Value = info;
            }
            catch
            {
                 Debug.LogError("同期エラー: 本日の行動");
            }
        }

        IEnumerator プレイヤー情報取得エラー (Exception error) {
            Debug.LogError ("プレイヤー情報取得エラー");
            // No sync runs on failure, so all shared state from earlier fetches is kept.
            onError (error);
            yield return null;
        }
    }
}
