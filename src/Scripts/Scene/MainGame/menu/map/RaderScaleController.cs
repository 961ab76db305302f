/*
 * Lets the player pick one of three radar scale types with three buttons, with a cover image
 * marking the chosen one. Start wires the buttons, then syncs the covers to the radar's current
 * type without a sound. Each click passes 0, 1 or 2 to changeRaderScaleType, which redraws the
 * covers. Only when the type differs from the radar's does it play a sound and tell the radar to
 * switch. The radar singleton holds the real state, which currentScaleType reads live.
 */
using UnityEngine;
using briteren.framework.resource;
using UniRx;
using UnityEngine.UI;
using briteren.framework;
using briteren.framework.util;


namespace app.scene.maingame.menu.map
{
    public class RaderScaleController : MonoBehaviourEx
    {
        [SerializeField]
        private Button _toggleButtonA;
        [SerializeField]
        private Image _toggleButtonCoverA;
        [SerializeField]
        private Button _toggleButtonB;
        [SerializeField]
        private Image _toggleButtonCoverB;
        [SerializeField]
        private Button _toggleButtonC;
        [SerializeField]
        private Image _toggleButtonCoverC;


        /// <summary>
        /// This reads the radar on every call, so inside changeRaderScaleType it still returns the
        /// old type until Radar.changeScaleType runs.
        /// </summary>
        public int currentScaleType
        {
            get
            {
                return app.scene.maingame.radar.Radar.instance.radarScale.type;
            }
        }

        private static string prefabPath = "Prefabs/Scene/MainGame/Menu/Map/RaderScaleController";
        /// <summary>
        /// Only instantiates the prefab under parent; the button wiring and cover sync happen
        /// later, in Start.
        /// </summary>
        public static RaderScaleController create(GameObject parent)
        {
            return ResourceManager.Instanciate<RaderScaleController>(prefabPath, parent);
        }

        public void Start()
        {
            this.setupToggleButtons();
            // Passing the radar's own current type makes the inequality check fail, so this call
            // only lights the matching cover and never calls the radar.
            this.changeRaderScaleType(this.currentScaleType, false);
        }

        public void setupToggleButtons()
        {
            // A click counts only when exactly one finger touches and no drop collection or
            // treasure get is running; each subscription ends with this object.
            _toggleButtonA
                .OnClickAsObservable()
                .Where(_=>Input.touchCount == 1)
                .Where(_ => !app.scene.maingame.radar.target.drop.ViewManager.instance.isDropCollecting)
                .Where(_ => !TreasureDrawerManager.instance.isGetting)
                .Subscribe(_ => this.changeRaderScaleType(0))
                .AddTo(this.gameObject);

            _toggleButtonB
                .OnClickAsObservable()
                .Where(_ => Input.touchCount == 1)
                .Where(_=>!app.scene.maingame.radar.target.drop.ViewManager.instance.isDropCollecting)
                .Where(_ => !TreasureDrawerManager.instance.isGetting)
                .Subscribe(_ => this.changeRaderScaleType(1))
                .AddTo(this.gameObject);
            
            _toggleButtonC
                .OnClickAsObservable()
                .Where(_ => Input.touchCount == 1)
                .Where(_ => !app.scene.maingame.radar.target.drop.ViewManager.instance.isDropCollecting)
                .Where(_ => !TreasureDrawerManager.instance.isGetting)
                .Subscribe(_ => this.changeRaderScaleType(2))
                .AddTo(this.gameObject);
        }

        public void changeRaderScaleType(int scaleType, bool se = true)
        {
            // All covers are hidden first so that at most one is visible; a type outside 0 to 2
            // leaves every cover hidden.
            this._toggleButtonCoverA.gameObject.SetActive(false);
            this._toggleButtonCoverB.gameObject.SetActive(false);
            this._toggleButtonCoverC.gameObject.SetActive(false);

            switch (scaleType)
            {
                //近距離縮率切替
                case 0:
                    this._toggleButtonCoverA.gameObject.SetActive(true);
                    break;

                //中距離縮率切替
                case 1:
                    this._toggleButtonCoverB.gameObject.SetActive(true);
                    break;

                //遠距離縮率切替
                case 2:
                    this._toggleButtonCoverC.gameObject.SetActive(true);
                    break;
            }

            // The check runs before the radar changes, so tapping the already chosen button only
            // refreshes the covers, with no sound and no radar call.
            if (scaleType != this.currentScaleType)
            {
                if (se)
                {
                    Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.縮尺切り替え);
                }
                app.scene.maingame.radar.Radar.instance.changeScaleType(scaleType);
            }
        }
    }
}
