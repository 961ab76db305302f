/*
 * Keeps the treasure award master current. Base-class 準備 calls ダウンロード only when the master is
 * missing or its stored version differs, and a successful download stores the converted master,
 * its version and a cached JSON copy.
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
    public class トレジャー報酬一覧取得フロー : DownloadMasterData {
        protected override string masterName {
            get {
                return "トレジャー報酬一覧";
            }
        }

        public static string getCacheFileName (int version) {
            // Version 7 gives treasureAward_7.json, keeping each version's cache separate.
            return "treasureAward_" + version + ".json";
        }

        public override int getVersion()
        {
            return DataInterface.masterData.version.treasureAwardsVersion;
        }
        
        public static トレジャー報酬一覧取得フロー create (GameObject parent) {
            return InstanciateFlow <トレジャー報酬一覧取得フロー>(parent);
        }

        public トレジャー報酬一覧取得フロー start (int version) {
            StartCoroutine (準備 (version));
            return this;
        }

        protected override IEnumerator ダウンロード (int version) {
            var api = ApiCatalog.トレジャー報酬一覧取得();
            api.Subscribe (
                (pr_download_treasure_award.Response response) => {
                    Debug.Log("ダウンロード: 成功");
                    // The version is recorded only after toMaster has returned, so a failed
                    // conversion leaves the old version in place.
                    DataInterface.masterData.treasureAwardMaster = response.toMaster();
                    DataInterface.masterData.version.treasureAwardsVersion = version;
                    // Cached under the new version's name; empty JSON is not written.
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

        protected override bool 未ダウンロード() {
            // A null master forces a download even if the versions match.
            if (DataInterface.masterData.treasureAwardMaster == null) {
                Debug.Log("未ダウンロード");
                return true;
            }
            return false;
        }
    }
}
