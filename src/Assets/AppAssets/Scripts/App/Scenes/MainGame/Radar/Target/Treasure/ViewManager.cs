/*
 * Singleton manager for treasure views, registered in Awake and reached through instance. It
 * fetches treasure images through DownloadCache using a path under App.imageCachePath or
 * App.imageServer. A download lock on its own GameObject is held for each request and released on
 * success or when the failure dialog is dismissed. It exposes searching and getting locks, and
 * View refuses taps while the getting lock is held. Start launches a loop that, about every two
 * seconds, switches native beacon scanning on or off depending on GPS searching and on how many
 * beacon treasures are in range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using briteren.framework.util;
using briteren.framework.resource;
using briteren.framework;

namespace app.scene.maingame.radar.target.treasure
{

    public class ViewManager : target.ViewManager<View>
    {

        /// <summary>
        /// Set in Awake and null before then.
        /// </summary>
        private static ViewManager _instance = null;
        public static ViewManager instance { get { return _instance; } }

        Locks _downloadingImageLocks = new Locks();
        Locks _treasureSearchingLocks = new Locks();
        Locks _treasureGettingLocks = new Locks();

        void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// True while any image download's lock is held.
        /// </summary>
        public bool isDownloading { get { return _downloadingImageLocks.isLocked; } }
        public Locks treasureSearchingLocks { get { return _treasureSearchingLocks; } }
        public Locks treasureGettingLocks { get { return _treasureGettingLocks; } }

        public bool isGetting { get { return treasureGettingLocks.isLocked; } }
		
		/// <summary>
		/// Runs two independent downloads: the atlas for stype and the beacon image
		/// "ebtre/&lt;stampType&gt;.png" for treasurePoint. Each takes the download lock before
		/// starting and releases it in its own success callback.
		/// </summary>
		public void イベントビーコントレジャー画像ダウンロード (int stype, data.TreasurePoint treasurePoint, Action<Texture2D> onDownloadSuccess, Action<Texture2D> onDownloadSuccessBeacon) {
			_downloadingImageLocks.get (gameObject);

			var textureFilePath = View.TreasureAtlasSelector.calcAtlasName (stype);
            var downloader = new Downloader
            {
                url = App.imageServer + textureFilePath,
                header = app.web.api.ApiCrypto.defaltHeaders
            };
            // The same relative path is appended to both the image server URL and the cache root,
            // so the cache mirrors the server layout.
            DownloadCache.loadTexture2DFromCacheOrDownload (downloader
                , App.imageCachePath + textureFilePath
                , texture2D => {
                    onDownloadSuccess (texture2D);
				    _downloadingImageLocks.release (gameObject);
			    }
			    , exception => {
			        Debug.LogError("イベントビーコントレジャー画像ダウンロード: 失敗");
			        トレジャー画像ダウンロード失敗ダイアログ作成();
			    }
		    );

            _downloadingImageLocks.get(gameObject);
            var textureFilePathBeacon = "ebtre/" + treasurePoint.stampType + ".png";
            var downloaderBeacon = new Downloader
            {
                url = App.imageServer + textureFilePathBeacon,
                header = app.web.api.ApiCrypto.defaltHeaders
            };
            DownloadCache.loadTexture2DFromCacheOrDownload (downloaderBeacon
                , App.imageCachePath + textureFilePathBeacon
                , texture2D => {
                    onDownloadSuccessBeacon (texture2D);
				    _downloadingImageLocks.release (gameObject);
			    }
			    , exception => {
			        Debug.LogError("イベントビーコントレジャー画像(ビーコン)ダウンロード: 失敗");
			        トレジャー画像ダウンロード失敗ダイアログ作成();
			    }
		    );
		}
		
        /// <summary>
        /// Single atlas download, used by View.setup. The lock is released on success, or through
        /// the failure dialog on error.
        /// </summary>
        public void トレジャー画像ダウンロード(int stype, data.TreasurePoint treasurePoint, Action<Texture2D> onDownloadSuccess)
        {
            {
                _downloadingImageLocks.get(gameObject);

                var textureFilePath = View.TreasureAtlasSelector.calcAtlasName (stype);
                var downloader = new Downloader
                {
                    url = App.imageServer + textureFilePath,
                    header = app.web.api.ApiCrypto.defaltHeaders
                };
                DownloadCache.loadTexture2DFromCacheOrDownload (downloader
                    , App.imageCachePath + textureFilePath
                    , texture2D =>
                    {
                        onDownloadSuccess(texture2D);
                        _downloadingImageLocks.release(gameObject);
                    }
                    , exception =>
                    {
                        Debug.LogError("トレジャー画像アトラスダウンロード: 失敗");
                        トレジャー画像ダウンロード失敗ダイアログ作成();
                    }
                );
            }
        }

        /// <summary>
        /// The OK handler releases the download lock, balancing the get that was taken before the
        /// failed request.
        /// </summary>
        public ui.dialog.Dialog トレジャー画像ダウンロード失敗ダイアログ作成()
        {
            return ui.dialog.OKボタン付きダイアログ.create().setup(
                "トレジャー画像再ダウンロード"
                , null
                , Messages.GetMessage("トレジャーの更新に失敗しました。")
                , () =>
                {
                    _downloadingImageLocks.release(gameObject);
                }
	            , null, true
            );
        }

        /// <summary>
        /// Searches this object's children, including inactive ones, and counts beacon treasure
        /// drawers that are non-null, active and inside the beacon search range.
        /// </summary>
        public int countBeaconTreasure()
        {
            var treasures = this.GetComponentsInChildren<EventBeaconTreasurePointDrawer>(true);
            return (from t in treasures
                         where t != null
                         where t.gameObject != null
                         where t.active
                         where t.ビーコンサーチ範囲内
                         select 1).Count();
        }

        public void Start()
        {
            StartCoroutine(observeBeaconTreasure());
        }

        /// <summary>
        /// Beacon scanning stops whenever GPS is searching. Otherwise it starts when at least one
        /// beacon treasure is in range and stops when none are. Start or Stop is called on every
        /// pass, not only when the result changes.
        /// </summary>
        public IEnumerator observeBeaconTreasure()
        {
            while (true)
            {
                if (!app.service.LocationService.isSearchingGps)
                {
                    var count = countBeaconTreasure();
                    if (count > 0)
                    {
                        app.native.Beacon.instance.Start();
                    }
                    else
                    {
                        app.native.Beacon.instance.Stop();
                    }
                }
                else
                {
                    app.native.Beacon.instance.Stop();
                }

                yield return null;
                // One frame plus two seconds between checks.
                yield return wait(2.0f);
            }
        }

    }
    
}
