/*
 * Fetches a URL with optional headers and a timeout (60 seconds unless changed) and hands the
 * result to the callbacks wrapped in WWWW.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using briteren.framework.network;

namespace briteren.framework.resource
{
    /// <summary>
    /// コンテンツ(画像, JSON)のダウンロード
    /// </summary>
    public class Downloader
    {
        public string url;
        public Dictionary< string, string > header;
        public float? timeOutDuration = 60f;

        public void download( Action< WWWW > onSuccess, Action< Exception > onError )
        {
            var source = Get.create( url, header, timeOutDuration );
            IObservable< WWW > request = source;
            // When an HttpManager exists, the request is routed through HttpRequest; otherwise the
            // raw Get observable is used.
            if( HttpManager.instance != null )
            {
                request = HttpRequest.create().setup( source );
            }
            // Subscribing starts the request; errors go to onError.
            request.Subscribe( www => onSuccess( new WWWW( www ) ), onError );
        }
    }

    /// <summary>
    /// ネットワーク上のリソース
    /// </summary>
    public class NetworkResource
    {
    }
}
