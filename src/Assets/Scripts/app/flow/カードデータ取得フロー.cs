/*
 * Keeps the card master table current: base-class 準備 decides whether to download, and on success
 * the converted cards, the new version and a JSON cache file are stored.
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
    public class カードデータ取得フロー : DownloadMasterData {
        protected override string masterName {
            get {
                return "カードデータ一覧";
            }
        }

        public static string getCacheFileName (int version) {
            // Version 12 gives cardData_12.json, so each version has its own cache file.
            return "cardData_" + version + ".json";
        }

        public override int getVersion()
        {
           return DataInterface.masterData.version.cardVersion;
        }
        
        public static カードデータ取得フロー create (GameObject parent) {
            return InstanciateFlow <カードデータ取得フロー>(parent);
        }

        public カードデータ取得フロー start (int version) {
            StartCoroutine (準備 (version));
            return this;
        }

        protected override IEnumerator ダウンロード (int version) {
            Debug.Log ("カードデータ取得");
            var api = ApiCatalog.カードデータ取得();
            api.Subscribe (
                (pr_download_card_data.Response response) => {
                    Debug.Log("カードデータ取得: 成功");
                    // Cards are converted and stored before the version is updated, so if toCards
                    // throws the stored version keeps its old value.
                    DataInterface.masterData.cards = response.toCards();
                    DataInterface.masterData.version.cardVersion = version;
                    キャッシュ化 (response.json, getCacheFileName (version));
                    
                    onSuccess (null);
                },
                (Exception error) => {
                    Debug.LogError("カードデータ取得: 失敗");
                   	onError (error);
                }
            ).AddTo (gameObject);
            // The coroutine yields wait(api), and results arrive through the subscribe callbacks.
            yield return wait (api);
        }

        protected override bool 未ダウンロード() {
            // Null cards mean nothing was ever loaded, which forces a download regardless of
            // version.
            if (DataInterface.masterData.cards == null) {
                Debug.Log("未ダウンロード");
                return true;
            }
            return false;
        }
    }
}
