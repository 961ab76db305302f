/*
 * Downloads, one at a time, each listed image path that is not already in the download cache,
 * stores it under the image cache path and counts it in _downLoadedCount while a progress dialog
 * is shown. A failed download closes the progress dialog, waits for a failure dialog and stops the
 * batch. In every case the component destroys itself at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using app.ui.dialog;
using app.web.api;
using briteren.framework.resource;
using UnityEngine;

namespace app.scene.sync.request
{
    public partial class ContentDownload
    {
        // キャッシュに無いコンテンツをダウンロードしてキャッシュする
        private IEnumerator batchDownload(BatchDownloadList batchDownloadList)
        {
            // Paths already cached are skipped, so a rerun after a failure fetches only what is
            // still missing.
            var targets = batchDownloadList.pathList.FindAll(path => !DownloadCache.isExist(App.imageCachePath + path));
            Debug.Log("追加ダウンロード: " + targets.Count + "件");
            if (targets.Count != 0)
            {
                var dialog = ダウンロード中ダイアログ.create().setup(_downLoadedCount, targets.Count);
                foreach (var path in targets)
                {
                    bool done = false;
                    Exception error = null;
                    // Each download reports through callbacks, so done and error are captured for
                    // each path, and the loop yields one frame at a time until a callback sets
                    // done.
                    new Downloader()
                    {
                        url = App.imageServer + path,
                        header = ApiCrypto.defaltHeaders
                    }.download(wwww =>
                    {
                        DownloadCache.cache(App.imageCachePath + path, wwww.bytes);
                        done = true;
                    }, exception =>
                    {
                        error = exception;
                        done = true;
                    });
                    while (!done) yield return null;

                    if (error != null)
                    {
                        Debug.LogError("追加ダウンロード失敗: " + path);
                        dialog.requestForClose(true);
                        yield return wait(ダウンロード失敗ダイアログ作成());
                        break;
                    }
                    // The count rises only after a path is stored, so the progress dialog reflects
                    // completed files.
                    _downLoadedCount.Value++;
                }
                if (dialog != null) dialog.requestForClose(true);
            }
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }
}
