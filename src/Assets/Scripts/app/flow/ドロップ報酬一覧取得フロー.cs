/*
 * Keeps the drop award master current through the same base-class check and download steps as the
 * other master flows, storing the converted master, its version and a cached JSON copy on success.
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
    public class ドロップ報酬一覧取得フロー : DownloadMasterData {
        protected override string masterName {
            get {
                return "ドロップ報酬一覧";
            }
        }

        public static string getCacheFileName (int version) {
            // Version 3 gives dropAward_3.json.
            return "dropAward_" + version + ".json";
        }

        public override int getVersion()
        {
           return DataInterface.masterData.version.dropAwardsVersion;
        }
        
        public static ドロップ報酬一覧取得フロー create (GameObject parent) {
            return InstanciateFlow <ドロップ報酬一覧取得フロー>(parent);
        }

        public ドロップ報酬一覧取得フロー start (int version) {
            StartCoroutine (準備 (version));
            return this;
        }

        protected override IEnumerator ダウンロード (int version) {
            Debug.Log ("ダウンロード");
            var api = ApiCatalog.ドロップ報酬一覧取得();
            api.Subscribe (
                (pr_download_drop_award.Response response) => {
                    Debug.Log("ダウンロード: 成功");
                    // The master is replaced before the version is written, so a throwing toMaster
                    // leaves the old version recorded.
                    DataInterface.masterData.dropAwardMaster = response.toMaster();
                    DataInterface.masterData.version.dropAwardsVersion = version;
                    キャッシュ化 (response.json, getCacheFileName (version));
                    
                    onSuccess (null);
                },
                (Exception error) => {
                    Debug.LogError("ダウンロード: 失敗");
                    // Errors reach onError without touching the stored master or version.
                    onError (error);
                }
            ).AddTo (gameObject);
            // The coroutine yields wait(api) while the outcome is delivered by the callbacks
            // above.
            yield return wait (api);
        }

        protected override bool 未ダウンロード() {
            // Null means never loaded and forces the download path.
            if (DataInterface.masterData.dropAwardMaster == null) {
                Debug.Log("未ダウンロード");
                return true;
            }
            return false;
        }
    }
}
