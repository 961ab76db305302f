/*
 * Base class for flows that bring one master table up to date. A subclass names the table, reports
 * the stored version and whether the table is loaded, and supplies the download coroutine. 準備 is
 * the entry point: it downloads only when the table is missing or the requested version differs
 * from the stored one, then reports success. Helpers write downloaded JSON to the download cache
 * and read cached JSON back into a typed object.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using LitJson;
using briteren.framework.flow;
using System;
using app.web.api;
using app.data;
using briteren.framework.resource;
using briteren.framework.network;

namespace app.flow {
    public abstract class DownloadMasterData : Flow<Unit> {
        protected abstract string masterName {
           get;
        }

        public abstract int getVersion();

        protected abstract bool 未ダウンロード ();

        /// <summary>
        /// Any difference counts, older or newer: stored 3 against requested 4 or 2 returns true,
        /// and 3 against 3 returns false.
        /// </summary>
        protected bool 更新あり (int version) {
           if (getVersion() != version) {
                Debug.Log(masterName + "更新あり");
                return true;
            }
            Debug.Log(masterName + "更新無し");
            return false;
        }

        protected virtual void キャッシュ化 (string json, string path) {
            // Null or empty JSON is not cached, so no empty file is written.
            if (!string.IsNullOrEmpty (json)) {
                Debug.Log(masterName + "キャッシュ化");
                var bytes = System.Text.Encoding.UTF8.GetBytes (json);
                DownloadCache.cache (path, bytes);
            }
        }

        protected IEnumerator キャッシュ読み込み<T> (string cachePath, System.Action<T> onSuccess, System.Action<System.Exception> onError) {
            var end = false;
            DownloadCache.downloadFromCache (
                cachePath,
                (WWWW www) => {
                    Debug.Log(masterName + "キャッシュ読み込み成功");
                    string jsonstr = www.text;
                    var json = JsonMapper.ToObject <T> (jsonstr);
                    onSuccess (json);
                    end = true;
                },
                (System.Exception exception) => {
                    Debug.LogError(masterName + "キャッシュ読み込み失敗");
                    onError (exception);
                    end = true;
                 }
            );
            // Polls once per frame until either callback has set end.
            while(!end) {
               yield return null;
            }
        }

        protected virtual IEnumerator キャッシュ読み込み () {
            yield return null;
        }

        protected abstract IEnumerator ダウンロード (int version);
        
        protected IEnumerator 準備 (int version) {
            Debug.Log(masterName + "ダウンロード確認");
            // A missing table forces a download even when the versions match.
            if ( 未ダウンロード() || 更新あり(version)) {
                Debug.Log(masterName + "ダウンロード...");
                yield return wait (ダウンロード(version));
            }
            
            yield return null;
            onSuccess(null);
        }
   }
}
