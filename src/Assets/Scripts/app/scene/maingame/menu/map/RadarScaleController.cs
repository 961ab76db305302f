/*
 * Shows three toggle buttons for the radar's zoom level and keeps a cover image on whichever level
 * is active. Start wires the button click streams, then syncs the covers to the radar's current
 * scale type without sound. Each accepted click calls changeRadarScaleType with 0, 1 or 2. That
 * method redraws the covers and, only when the type differs from the radar's, plays the switch
 * sound and asks the radar to change scale. The current type is not stored here; it is read from
 * the scene's radar every time.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using briteren.framework.util;

namespace app.scene.maingame.menu.map
{
    /// <summary>
    /// レーダー上のターゲットのスケール管理
    /// </summary>
    public class RadarScaleController : Scene.Object
    {
        /// <summary>
        /// Buttons and covers are paired by letter: A goes with scale type 0, B with 1 and C with
        /// 2, in both the click handlers and the switch in changeRadarScaleType.
        /// </summary>
        [SerializeField]
        private Button _toggleButtonA = null;

        [SerializeField]
        private Image _toggleButtonCoverA = null;

        [SerializeField]
        private Button _toggleButtonB = null;

        [SerializeField]
        private Image _toggleButtonCoverB = null;

        [SerializeField]
        private Button _toggleButtonC = null;

        [SerializeField]
        private Image _toggleButtonCoverC = null;

        /// <summary>
        /// プレハブパス
        /// </summary>
        private static string prefabPath = "Prefabs/Scene/MainGame/Menu/Map/RadarScaleController";

        /// <summary>
        /// プレハブから生成
        /// </summary>
        /// <returns>生成インスタンス</returns>
        public static RadarScaleController create(GameObject parent)
        {
            return BehaviourEx.loadPrefabFromResources<RadarScaleController>(RadarScaleController.prefabPath, parent);
        }

        /// <summary>
        /// The value is read live from the radar, so a scale change made elsewhere is picked up the
        /// next time the covers are redrawn.
        /// </summary>
        public int currentScaleType
        {
            get
            {
                return Scene.Object.scene.radar.radarScale.type;
            }
        }

        /// <summary>
        /// Start method.
        /// </summary>
        public void Start()
        {
            this.setupToggleButtons();
            // Passing false for se keeps the first sync silent. Because the type passed in equals
            // currentScaleType, the radar is not asked to change either.
            this.changeRadarScaleType(this.currentScaleType, false);
        }

        public void setupToggleButtons()
        {
            //ズームレベル1BUTTON
            this._toggleButtonA.OnClickAsObservable()
                //2点操作中以外
                .Where(_ => Input.touchCount == 1)
                // レーダー拡縮率ロック時以外
                .Where(_ => Scene.Object.scene.radar.isBusy() == false)
                //UIロック以外
                .Where(_ => Scene.Object.scene.uiLock.isLocked == false)
                .Subscribe(_ =>
                {
                    this.changeRadarScaleType(0);
                })
                .AddTo(gameObject);

            //ズームレベル2BUTTON
            this._toggleButtonB.OnClickAsObservable()
                //2点操作中以外
                .Where(_ => Input.touchCount == 1)
                // レーダー拡縮率ロック時以外
                .Where(_ => Scene.Object.scene.radar.isBusy() == false)
                //UIロック以外
                .Where(_ => Scene.Object.scene.uiLock.isLocked == false)
                .Subscribe(_ =>
                {
                    this.changeRadarScaleType(1);
                })
                .AddTo(this.gameObject);

            //ズームレベル3
            this._toggleButtonC.OnClickAsObservable()
                //2点操作中以外
                .Where(_ => Input.touchCount == 1)
                // レーダー拡縮率ロック時以外
                .Where(_ => Scene.Object.scene.radar.isBusy() == false)
                //UIロック以外
                .Where(_ => Scene.Object.scene.uiLock.isLocked == false)
                .Subscribe(_ =>
                {
                    this.changeRadarScaleType(2);
                })
                .AddTo(this.gameObject);
        }

        /// <summary>
        /// モードの変更
        /// </summary>
        /// <param name="scaleType">Scale type.</param>
        public void changeRadarScaleType(int scaleType, bool se = true)
        {
            // All covers are hidden first so that exactly one is visible afterwards; a scaleType
            // outside 0 to 2 leaves all three hidden.
            this._toggleButtonCoverA.gameObject.SetActive(false);
            this._toggleButtonCoverB.gameObject.SetActive(false);
            this._toggleButtonCoverC.gameObject.SetActive(false);

            switch (scaleType)
            {
                case 0:
                    this._toggleButtonCoverA.gameObject.SetActive(true);
                    break;
                case 1:
                    this._toggleButtonCoverB.gameObject.SetActive(true);
                    break;
                case 2:
                    this._toggleButtonCoverC.gameObject.SetActive(true);
                    break;
            }

            // This check must run before changeScaleType, since currentScaleType reads the value
            // that call changes. Clicking the button that is already active only refreshes the
            // covers.
            if (scaleType != this.currentScaleType)
            {
                if(se){
                    briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.縮尺切り替え, null);
                }
                Scene.Object.scene.radar.changeScaleType(scaleType);
            }
        }
    }
}
