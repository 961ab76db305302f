/*
 * Runs a treasure search around the device's stable location and hands the results to the search
 * button. After setup with the button, start runs 実行, which builds the geohash list for the search
 * radius, collects carried-over drops and sends the search request. The location is captured when
 * the request is sent, so the results are tied to where the search began. 成功 plays sounds and
 * effects, builds drop and monster targets, passes them to the button, and records the search time
 * and position. 失敗 hands the error to the shared handler; both paths destroy this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using app.data;
using app.scene.maingame.radar.target.drop;
using app.scene.maingame.radar.target.monster;
using LitJson;
using Util;
using UniRx;
using MonsterTargetFactory = app.scene.maingame.radar.target.monster.TargetFactory;

namespace app.scene.maingame.menu.map.request
{
    /// <summary>
    /// サーチ
    /// </summary>
    public class Search : app.util.Behaviour
    {
        private SearchButton _searchButton;

        /// <summary>
        /// セットアップ
        /// </summary>
        public Search setup(SearchButton searchButton)
        {
            this._searchButton = searchButton;

            return this;
        }

        /// <summary>
        /// 開始
        /// </summary>
        public Search start()
        {
            StartCoroutine(実行());
            return this;
        }

        /// <summary>
        /// 実行
        /// </summary>
        public IEnumerator 実行()
        {
            Debug.Log("サーチ: 実行");

            var searchLocation = DataInterface.stableLocation;
            // The area covered is set by Define.searchRadius around the captured stable location.
            var geos = GeoHashList.create(searchLocation.longitude, searchLocation.latitude, Define.searchRadius);
            var ntdrops = DropFactory.持ち越しドロップリスト取得(0d, 0d);


            var api = app.web.api.ApiCatalog.サーチ(geos, ntdrops);
            api.Subscribe(
                (response) =>
                    {
                        // A fresh Location is filled from the values captured before the request,
                        // so later changes to stableLocation do not move where the results are
                        // placed.
                        var location = new app.system.location.Location();
                        location.longitude = searchLocation.longitude;
                        location.latitude = searchLocation.latitude;

                        this.StartCoroutine(this.成功(response, location));
                    },
                (error) =>
                {
                    this.StartCoroutine(this.失敗(error));
                }
            ).AddTo(this);

            yield return null;
        }

        /// <summary>
        /// サーチ: 成功
        /// </summary>
        /// <returns>The 成功.</returns>
        /// <param name="response">Response.</param>
        public IEnumerator 成功(app.web.api.pr_treasure_search.Response response, app.system.location.Location searchLocation)
        {
            Debug.Log("サーチ: 成功");
            //サーチ音を再生
            briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.サーチボタン, null);
            this._searchButton.onSearchSuccessEffect();

            // ap == 1 allows another search at the same position, and any other value disallows
            // it. The flag goes both to the monster factory and into the radar result.
            bool 同位置サーチ許可 = response.ap == 1;

            Drops drops = Drops.create(response.drop);

            MonsterTargetFactory monsterTargetFactory = new MonsterTargetFactory();
            // result.create tells whether a new monster appeared; it drives the appearance sound
            // and findNewMonster.
            MonsterTargetFactory.Result result = monsterTargetFactory.create(response.apmon, searchLocation, 同位置サーチ許可);

            // The stored monster targets are replaced with the new list, not merged with it.
            DataInterface.monsterTargets = result.monsterTargets;

            if (result.create)
            {
                briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.モンスター出現, null);
            }

            var searchResult = new app.scene.maingame.radar.Radar.SearchResult()
            {
                同位置サーチ許可 = 同位置サーチ許可,
                dropTarges = drops,
                monsterTargets = result.monsterTargets,
                findNewMonster = result.create
            };

            this._searchButton.onSearch(searchResult);


            // Time, latitude and longitude are recorded only after the button has handled the
            // result.
            DataInterface.prevSearchTime.Value = Framework.clientTime;

            DataInterface.search.lastSearchDateTime = Framework.clientTime;
            DataInterface.search.lastSearchLatitude = searchLocation.latitude;
            DataInterface.search.lastSearchLongitude = searchLocation.longitude;

            DataInterface.ts_time = response.ts_time.ToDateTime();

            // One frame passes before the component removes itself.
            yield return null;

            Destroy(this);
        }

        /// <summary>
        /// サーチ: 失敗
        /// </summary>
        /// <returns>The 失敗.</returns>
        /// <param name="error">Error.</param>
        public IEnumerator 失敗(System.Exception error)
        {
            Debug.Log("サーチ: 失敗");

            App.apiManager.onError(error);
            yield return null;
            // The component removes itself after the error is reported; no search time or position
            // is stored on failure.
            Destroy(this);
        }
    }
}
