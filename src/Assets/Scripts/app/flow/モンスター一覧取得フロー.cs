/*
 * Keeps the monster master current. The base class decides whether to download, and ダウンロード either
 * skips the request for version -1 or fetches the list. toMonsterts turns the response into a
 * dictionary keyed by monster ID, and then the version and a JSON cache file are stored.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using LitJson;
using briteren.framework.flow;
using System;
using app.web.api;
using app.data;
using app.web.api.error;

namespace app.flow {
    public class モンスター一覧取得フロー : DownloadMasterData {
        protected override string masterName {
            get {
                return "モンスター一覧";
            }
        }

        public static string getCacheFileName (int version) {
            // Version 9 gives monsters_9.json.
            return "monsters_" + version + ".json";
        }

        public override int getVersion() {
            return DataInterface.masterData.version.monstersVersion;
        }
        
        public static モンスター一覧取得フロー create (GameObject parent) {
            return InstanciateFlow <モンスター一覧取得フロー>(parent);
        }

        public モンスター一覧取得フロー start (int version) {
            StartCoroutine (準備 (version));
            return this;
        }

        protected override IEnumerator ダウンロード (int version) {
            // Version -1 makes no request and reports success without changing the stored monsters
            // or version; whenever the stored version is anything but -1, 更新あり sends 準備 into this
            // branch.
            if(version == -1) {
                yield return null;
                onSuccess (null);
            }
            else{
                Debug.Log ("ダウンロード");
                var api = ApiCatalog.モンスター一覧取得();
                api.Subscribe (
                    (pr_download_monster_data.Response response) => {
                        Debug.Log("ダウンロード: 成功");
                        // Conversion runs first, so a JSONパースエラー from toMonsterts stops before the
                        // version is updated.
                        DataInterface.masterData.monsters = toMonsterts(response);
                        DataInterface.masterData.version.monstersVersion = version;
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
            // Null monsters force a download even when the versions match.
            if (DataInterface.masterData.monsters == null) {
                Debug.Log("未ダウンロード");
                return true;
            }
            return false;
        }

        private System.Collections.Generic.Dictionary<int, Monster> toMonsterts(pr_download_monster_data.Response response) {

            var monsterDic = new System.Collections.Generic.Dictionary<int, Monster>();

            // A bad item aborts the whole conversion with JSONパースエラー, so no partial dictionary is
            // returned; a repeated ID keeps the last item.
            foreach (var item in response.monsters)
            {
               try
               {
                  Monster monster = new Monster(){
                     モンスターID = item.id,
                     名前 = item.nm,
                     属性 = item.ma,
                     星  = item.st,
                     レアリティ = item.rt,
                  };
                  monsterDic[monster.モンスターID] = monster;
               }
               catch
               {
                  Debug.LogError("マスタデータに異常があります。");
                  throw new JSONパースエラー();
               }
            }

            return monsterDic;
        }
    }
}
