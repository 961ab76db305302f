/*
 * A treasure that can be collected only while one of its own beacons is detected nearby. setup
 * shows a placeholder, loads the treasure and beacon images, and subscribes to the radar's beacon
 * in/out events. Each event is matched against the point's beaconIds, and a match is kept in
 * activeBeaconId until an out event arrives for that same ID. トレジャー取得 shows the out-of-range
 * dialog while no beacon is active and otherwise runs the base collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using briteren.framework.util;
using briteren.framework.resource;
using briteren.framework;

namespace app.scene.maingame.radar.target.treasure
{
    /// <summary>
    /// イベントビーコントレジャー
    /// 近くでそのトレジャーのビーコンを検出したときだけ取得できる
    /// </summary>
    public class EventBeaconTreasurePointDrawer : View
    {
        [SerializeField] protected FreeSprite _beaconSprite;

        // 検出したビーコン(検出していなければ null)
        private data.EventBeaconTreasurePoint.BeaconId _activeBeaconId = null;
        /// <summary>
        /// null while none of this point's beacons is in range; otherwise the beaconIds entry that
        /// matched.
        /// </summary>
        public data.EventBeaconTreasurePoint.BeaconId activeBeaconId { get { return _activeBeaconId; } }

        // ビーコンを探す範囲内か(トレジャーの取得範囲に入っているか)
        public bool ビーコンサーチ範囲内 { get { return 取得可能範囲内; } }

        /// <summary>
        /// Hides the base create so a different prefab is loaded.
        /// </summary>
        public static new EventBeaconTreasurePointDrawer create(GameObject parent)
        {
            var obj = BehaviourEx.loadPrefabFromResources(Scene.RadarTargetPrefabDirectory + "/Treasure/EventBeaconView", parent);
            obj.SetActive(true);
            return obj.GetComponent<EventBeaconTreasurePointDrawer>();
        }

        public void setup(data.EventBeaconTreasurePoint treasurePoint)
        {
            // A placeholder material with a single cell is used until the real image arrives.
            _treasureSprite.sharedMaterial = TreasureAtlasSelector.getMaterial(-1);
            _treasureSprite.divideSize = 1;
            _treasureSprite.animNum = 0;

            _data = treasurePoint;
            // The treasure, beacon and effect stay hidden until the downloads complete.
            _treasureSprite.gameObject.SetActive(false);
            _beaconSprite.gameObject.SetActive(false);
            _effectRoot.SetActive(false);

            // The countdown is set up to data.finish but starts hidden.
            _timeLimit.setup(this.data.finish);
            _timeLimit.SetActive(false);

            // The first callback receives the treasure image and switches to the stampType
            // material; the second receives the beacon image.
            ViewManager.instance.イベントビーコントレジャー画像ダウンロード(_data.stampType, treasurePoint, texture2D =>
            {
                _treasureSprite.sharedMaterial = TreasureAtlasSelector.getMaterial(data.stampType);
                _treasureSprite.sharedTexture = texture2D;

                _treasureSprite.gameObject.SetActive(true);
            }, texture2D =>
            {
                _beaconSprite.sharedTexture = texture2D;

                _beaconSprite.gameObject.SetActive(true);
            });

            // These listeners must be removed in OnDestroy so the radar does not keep calling a
            // destroyed view.
            Scene.Object.scene.radar.beaconAreaInEvent.AddListener(onBeaconAreaIn);
            Scene.Object.scene.radar.beaconAreaOutEvent.AddListener(onBeaconAreaOut);
        }

        void OnDestroy()
        {
            // Null checks cover teardown, when the scene or radar may already be gone.
            if (Scene.Object.scene != null && Scene.Object.scene.radar != null)
            {
                Scene.Object.scene.radar.beaconAreaInEvent.RemoveListener(onBeaconAreaIn);
                Scene.Object.scene.radar.beaconAreaOutEvent.RemoveListener(onBeaconAreaOut);
            }
        }

        // このトレジャーのビーコンか
        private data.EventBeaconTreasurePoint.BeaconId findBeaconId(app.native.Beacon.Data beacon)
        {
            var treasurePoint = (data.EventBeaconTreasurePoint)_data;
            foreach (var beaconId in treasurePoint.beaconIds)
            {
                // The UUID is compared ignoring case, while major and minor are compared as
                // decimal strings. Example: major 7 matches only the stored string "7".
                if (string.Equals(beaconId.buuid, beacon.uuid.ToString(), StringComparison.OrdinalIgnoreCase)
                    && beaconId.major == beacon.major.ToString()
                    && beaconId.minor == beacon.minor.ToString())
                {
                    // The first matching entry in beaconIds wins.
                    return beaconId;
                }
            }
            return null;
        }

        private void onBeaconAreaIn(app.native.Beacon.Data beacon)
        {
            var beaconId = findBeaconId(beacon);
            if (beaconId != null)
            {
                // A later matching beacon replaces the earlier one.
                _activeBeaconId = beaconId;
            }
        }

        private void onBeaconAreaOut(app.native.Beacon.Data beacon)
        {
            var beaconId = findBeaconId(beacon);
            // findBeaconId returns the entry object itself, so the reference check clears the
            // state only when the active beacon leaves; another of this point's beacons leaving
            // has no effect.
            if (beaconId != null && beaconId == _activeBeaconId)
            {
                _activeBeaconId = null;
            }
        }

        public override IEnumerator トレジャー取得()
        {
            // ビーコンを検出するまでは取得できない
            if (_activeBeaconId == null)
            {
                // No request is sent; the player only sees the dialog.
                取得範囲外のトレジャーをタップした際のダイアログ作成();
                yield break;
            }

            yield return StartCoroutine(base.トレジャー取得());
        }
    }
}
