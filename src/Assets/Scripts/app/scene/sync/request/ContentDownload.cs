/*
 * Downloads a list of files to fetch from the image server and parses it into BatchDownloadList.
 * The list is then handed to the batchDownload coroutine. start launches 実行, which calls
 * downloadContentList and yields one frame. If the download fails, or the text cannot be parsed,
 * the component logs an error and destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using app.ui.dialog;
using app.web.api;
using briteren.framework;
using briteren.framework.network;
using briteren.framework.request;
using briteren.framework.resource;
using LitJson;
using UniRx;
using UnityEngine;

namespace app.scene.sync.request
{
    public partial class ContentDownload : RequestComponent
    {
        /// <summary>
        /// JSON shape of the list file: an object whose pathList array holds string paths.
        /// </summary>
        public class BatchDownloadList
        {
            public List<string> pathList;
        }

        ReactiveProperty<int> _downLoadedCount = new ReactiveProperty<int>(0);

        public ContentDownload start()
        {
            StartCoroutine(実行());
            return this;
        }

        public IEnumerator 実行()
        {
            downloadContentList();
            yield return null;
        }

        private void downloadContentList()
        {
            Debug.Log("BatchDownloadList.jsonをダウンロード/開始");

            string name = "BatchDownloadList.json";
            // Appending the client's Unix time as the ttt query makes the request URL differ from
            // one second to the next.
            var downloader = new Downloader()
            {
                url = App.imageServer + name + "?ttt=" + Framework.clientTime.ToUnixTime(),
                header = ApiCrypto.defaltHeaders
            };

            downloader.download(wwww =>
          {
              Debug.Log("BatchDownloadList.jsonをダウンロード/完了");
              // Reading the text and mapping the JSON share one try. Any exception there skips the
              // batch download.
              try
              {
                  string text = wwww.text;
                  var batchDownloadList = JsonMapper.ToObject<BatchDownloadList>(text);
                  StartCoroutine(batchDownload(batchDownloadList));
              }
              catch (Exception)
              {
                  Debug.LogError("BatchDownloadList.jsonフォーマットが異常です。ダウンロード無視");
                  // Destroying the component is the only signal of failure. No dialog is shown
                  // here.
                  Destroy(this);
              }
          }, exception =>
          {
              Debug.LogError("BatchDownloadList.jsonをダウンロード/失敗");
              Destroy(this);
          });

        }


        #region エラー系

        /// <summary>
        /// Builds an OK dialog whose button callback does nothing beyond closing.
        /// </summary>
        private Dialog ダウンロード失敗ダイアログ作成()
        {
           return OKボタン付きダイアログ.create().setup("追加ダウンロード失敗", null, Messages.GetMessage("追加データダウンロード失敗/文言"), delegate
            {
                return;
            });
        }
        #endregion
    }

}
