/*
 * Keeps the beacon data master current. 準備 in the base class decides whether to download, and on
 * success the beacon list is stored as the API returns it, together with its version and a cached
 * JSON copy.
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
    public class ビーコンデータ一覧取得フロー : DownloadMasterData {
        protected override string masterName {
            get {
                return "ビーコンデータ一覧";
            }
        }

        public static string getCacheFileName (int version) {
            // Version 4 gives beaconData_4.json.
            return "beaconData_" + version + ".json";
        }

        public override int getVersion()
        {
           return DataInterface.masterData.version.beaconDataVersion;
        }
        
        public static ビーコンデータ一覧取得フロー create (GameObject parent) {
            return InstanciateFlow <ビーコンデータ一覧取得フロー>(parent);
        }

        public ビーコンデータ一覧取得フロー start (int version) {
            StartCoroutine (準備 (version));
            return this;
        }

        protected override IEnumerator ダウンロード (int version) {
            Debug.Log ("ダウンロード");
            var api = ApiCatalog.ビーコンデータ取得();
            api.Subscribe (
                (pr_download_beacon_data.Response response) => {
                    Debug.Log("ダウンロード: 成功");
                    // Unlike the other masters, the response's beacons are stored directly with no
                    // conversion step.
                    DataInterface.masterData.beaconData = response.beacons;
                    DataInterface.masterData.version.beaconDataVersion = version;
                    // Cached under the new version; null or empty JSON is skipped by キャッシュ化.
                    キャッシュ化 (response.json, getCacheFileName (version));
                    onSuccess (null);
                },
                (Exception error) => {
                    Debug.LogError("ダウンロード: 失敗");
                   	// Errors leave the stored beacons and version unchanged.
                   	onError (error);
                }
            ).AddTo (gameObject);
            yield return wait (api);
        }

        protected override bool 未ダウンロード() {
            // Null beacon data forces a download regardless of version.
            if (DataInterface.masterData.beaconData == null) {
                Debug.Log("未ダウンロード");
                return true;
            }
            return false;
        }
    }
}
