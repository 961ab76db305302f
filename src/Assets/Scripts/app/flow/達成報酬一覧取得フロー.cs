/*
 * Keeps the achievement master current. The base class decides whether to download, and ダウンロード
 * either skips the request for version -1 or fetches the list. toAchievements converts each item
 * into an Achievement keyed by its id, and then the version and a JSON cache file are stored.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using LitJson;
using briteren.framework.flow;
using System;
using app.web.api;
using app.data;

namespace app.flow {
    public class 達成報酬一覧取得フロー : DownloadMasterData {
        protected override string masterName {
            get {
                return "達成報酬一覧";
            }
        }

        public static string getCacheFileName (int version) {
            // Version 2 gives achievements_2.json.
            return "achievements_" + version + ".json";
        }

        public override int getVersion() {
            
            return DataInterface.masterData.version.achievementsVersion;
        }
        
        public static 達成報酬一覧取得フロー create (GameObject parent) {
            
            return InstanciateFlow<達成報酬一覧取得フロー>(parent);
        }

        public 達成報酬一覧取得フロー start (int version) {
            StartCoroutine (準備 (version));
            return this;
        }

        protected override IEnumerator ダウンロード (int version) {
            // Version -1 reports success with no request and leaves the stored achievements and
            // version unchanged.
            if ( version == -1 ) {
                yield return null;
                onSuccess(null);
            } else {
               Debug.Log ("ダウンロード");
               var api = ApiCatalog.達成報酬一覧取得();
               api.Subscribe (
                   (pr_download_acv_data.Response response) => {
                       Debug.Log("ダウンロード: 成功");
                       // The converted dictionary replaces the stored one even if items were
                       // skipped, and then the version is recorded.
                       DataInterface.masterData.achievements = toAchievements(response);
                       DataInterface.masterData.version.achievementsVersion = version;
                       キャッシュ化 (response.json, getCacheFileName (version));

                       onSuccess (null);
                   },
                   (Exception error) => {
                       Debug.LogError("ダウンロード: 失敗");
                       onError (error);
                   }
               ).AddTo (gameObject);
               yield return wait (api);
            }
        }
        
        protected override bool 未ダウンロード() {
            // Null achievements force a download regardless of version.
            if ( DataInterface.masterData.achievements == null ) {
                Debug.Log("未ダウンロード");
                return true;
            }
            return false;
        }
        
        System.Collections.Generic.Dictionary<int, Achievement> toAchievements( pr_download_acv_data.Response response ) {
           var dic = new System.Collections.Generic.Dictionary<int, Achievement>();
           // Unlike the monster conversion, a bad item is logged and skipped, so the dictionary
           // may hold fewer entries than mb; a repeated id keeps the last item.
           foreach(var item in response.mb ) {
              try {
                 // reset_flg becomes true only for 1, so 0 or 2 both give false; if either time
                 // fails to convert, that item is dropped.
                 var achievement = new Achievement() {
                       ID = item.id,
                       タイトル     = item.title,
                       報酬テキスト = item.awd_txt,
                       達成条件テキスト = item.acv_txt,
                       ノルマ      = item.cond_max,
                       開放条件    = item.rel_id_list,
                       開始時刻    = item.begin_at.ToDateTime(),
                       終了時刻    = item.finish_at.ToDateTime(),
                       リセットフラグ = item.reset_flg == 1,
                 };
                 
                 dic[item.id] = achievement;
              } catch {
                 Debug.LogError("Achievement Convert Error!!");
              }
              
           }
           return dic;
        }
    }
}
