/*
 * A radar marker for one treasure point. setup shows a placeholder sprite and asks the ViewManager
 * to download the stamp's atlas texture, and the sprite stays hidden until that texture arrives.
 * Each frame, Update sets visibility and then, for points not yet collected, picks the placeholder
 * or the atlas cell, greys the marker out when it is out of range, scales it by radar zoom, turns
 * it to face the camera and places it on the radar. A tap runs a chain of checks before starting
 * the get coroutine, which disables the collider and hands this view to the map menu.
 * TreasureAtlasSelector maps a stamp type to a shared atlas material and to a cell within that
 * atlas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using briteren.framework.util;
using briteren.framework.resource;
using briteren.framework;

namespace app.scene.maingame.radar.target.treasure {
	public class View : target.View, UnityEngine.EventSystems.IPointerUpHandler {

        /// <summary>
        /// Public backing field; the read-only data property below returns the same object.
        /// </summary>
        public data.TreasurePoint _data;
		public data.TreasurePoint data { get { return _data; } }
        [SerializeField] protected FreeSprite _treasureSprite;
        [SerializeField] protected GameObject _effectRoot;
        [SerializeField] protected TimeLimit _timeLimit;
        [SerializeField] protected Collider _collider;
        /// <summary>
        /// While true, Update stops refreshing state and transform; the error handler resets it to
        /// false.
        /// </summary>
        protected bool _isGetEffect = false;
		
		/// <summary>
		/// Loads the prefab at RadarTargetPrefabDirectory + "/Treasure/View" under parent,
		/// activates it and returns its View component.
		/// </summary>
		public static View create(GameObject parent)
		{
			var obj = BehaviourEx.loadPrefabFromResources (Scene.RadarTargetPrefabDirectory + "/Treasure/View", parent);
			obj.SetActive (true);
			return obj.GetComponent <View> ();
		}
		
		/// <summary>
		/// Starts from the placeholder look (material -1, a single cell, frame 0) with the sprite
		/// hidden. Update returns early while the sprite is inactive, so no state or transform work
		/// happens until the download callback shows the sprite.
		/// </summary>
		public void setup (data.TreasurePoint treasurePoint) {

            _treasureSprite.sharedMaterial = TreasureAtlasSelector.getMaterial(-1);
            _treasureSprite.divideSize = 1;
            _treasureSprite.animNum = 0;
			
			_data = treasurePoint;
            _treasureSprite.gameObject.SetActive (false);
            _effectRoot.SetActive(false);

            // The time limit is set up from the point's finish value but stays hidden.
            _timeLimit.setup(this.data.finish);
            _timeLimit.SetActive(false);

			// The callback receives the atlas texture for the stamp type and switches to that
			// atlas's material before showing the sprite.
			ViewManager.instance.トレジャー画像ダウンロード (_data.stampType, treasurePoint, texture2D => {
                _treasureSprite.sharedMaterial = TreasureAtlasSelector.getMaterial(data.stampType);
                _treasureSprite.sharedTexture = texture2D;

                _treasureSprite.gameObject.SetActive (true);
            });
			
		}

        /// <summary>
        /// Event treasure points always count as revealed; any other point is revealed only when
        /// the radar reports its longitude and latitude as searched and inside the search range.
        /// </summary>
        protected bool 正体判明
        {
            get
            {
                if (data is data.EventTreasurePoint)
                {
                    return true;
                }
                return Scene.Object.scene.radar.サーチ済みでサーチ範囲内か (data.longitude, data.latitude);
            }
        }

        protected bool 取得可能範囲内
        {
            get
            {
                return Scene.Object.scene.radar.トレジャー取得可能範囲内か (data.longitude, data.latitude);
            }
        }

        /// <summary>
        /// Both conditions are required: a revealed treasure that is out of range cannot be taken,
        /// and neither can an unrevealed one that is in range.
        /// </summary>
        protected bool 取得可能
        {
            get 
            { 
                return 正体判明 && 取得可能範囲内; 
            }
        }

        /// <summary>
        /// Visibility follows data.マップ上に表示する; the return value is always false.
        /// </summary>
        public bool updateActivity ()
		{
			SetActive (data.マップ上に表示する ());
            
			return false;
		}

        /// <summary>
        /// Visibility is updated before the early exits, so collected points still show or hide as
        /// their data says. State and transform are skipped for collected points, during the get
        /// effect, and before the image has loaded.
        /// </summary>
        protected void Update()
        {
			updateActivity ();

            if (data.isGet)
            {
                return;
            }

            if (_isGetEffect)
            {
                return;
            }
			
			if (!_treasureSprite.gameObject.activeSelf) {
				return;
			}

            updateState();
			updateTransform ();
        }

        /// <summary>
        /// A revealed point uses its atlas with 64 cells and frame stampType % 64; for example,
        /// stampType 130 uses atlas 2, cell 2. An unrevealed point falls back to the single-cell
        /// placeholder. The time limit is hidden in both branches.
        /// </summary>
        private void updateState ()
        {
            if (正体判明)
            {
                _treasureSprite.sharedMaterial = TreasureAtlasSelector.getMaterial(data.stampType);
                _treasureSprite.divideSize = 64;
                _treasureSprite.animNum = TreasureAtlasSelector.calcTextrueIdInAtlas (data.stampType);
				
				_timeLimit.SetActive(false);
				_timeLimit.update();
            }
            else {
                _treasureSprite.sharedMaterial = TreasureAtlasSelector.getMaterial(-1);
                _treasureSprite.divideSize = 1;
                _treasureSprite.animNum = 0;
				_timeLimit.SetActive(false);
            }

            // Full colour and the glow effect mark a gettable treasure; otherwise the sprite is
            // drawn at half brightness with no effect.
            if (取得可能)
            {
                _treasureSprite.color = new Color(1f, 1f, 1f, 1f);
                _effectRoot.SetActive(true);
            }
            else
            {
                _treasureSprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                _effectRoot.SetActive(false);
            }
        }
		
		public void updateTransform () {
			var scale = toScaleFromZoomLevel ();
			transform.localScale = new Vector3 (scale, scale, scale);
			
			var cameraDirection = Scene.Object.scene.sceneSetting.mainCamera.gameObject.transform.forward;
			// Looking at a point offset along the camera's forward vector gives the sprite the
			// camera's facing direction, wherever it sits on screen.
			_treasureSprite.transform.LookAt (_treasureSprite.transform.position + cameraDirection);
			
			// The position comes from the radar's offset from screen centre at the current zoom
			// level.
			Vector3 position = Scene.Object.scene.radar.画面中心からの座標 (data.longitude, data.latitude, Scene.Object.scene.radar.radarScale.zoomLv);
			transform.localPosition = position;
		}
		
		/// <summary>
		/// 大 keeps scale 1, 中 uses 0.5, and 小 and 最小 use 0.25. Every zoom except 大 also turns off
		/// the effect, and this runs after updateState in the same frame, so it overrides the
		/// effect that updateState enabled.
		/// </summary>
		private float toScaleFromZoomLevel () {
			var scale = 1f;
			switch (Scene.Object.scene.radar.radarScale.type) {
			case RadarScale.Type.大:
				break;
			case RadarScale.Type.中:
                _effectRoot.SetActive(false);
				scale = 0.5f;
				break;
			case RadarScale.Type.小:
                _effectRoot.SetActive(false);
                scale = 0.25f;
				break;
			case RadarScale.Type.最小:
                _effectRoot.SetActive(false);
                scale = 0.25f;
				break;
			}
			return scale;
		}
		
		// タップ (コライダーに当たったポインター)
		void UnityEngine.EventSystems.IPointerUpHandler.OnPointerUp (UnityEngine.EventSystems.PointerEventData eventData) {
			// The collider is disabled while a get is in progress, so taps during that time are
			// ignored.
			if (_collider.enabled) OnPointerUp ();
		}

		/// <summary>
		/// The checks run in order: input permission, any get already in progress, unrevealed
		/// treasure (dialog), out of range (dialog), and account not linked (dialog). Only if all
		/// pass does the get start.
		/// </summary>
		public void OnPointerUp () {
			if (!Radar.InputPermitCheck ()) {
				return;
			}
			
			if (ViewManager.instance.isGetting) {
				return;
			}

            if (!正体判明)
            {
                正体不明のトレジャーをタップした際のダイアログ作成();
                return;
            }

            if (!取得可能範囲内)
            {
                取得範囲外のトレジャーをタップした際のダイアログ作成();
                return;
            }

            if (!App.link.isLinked)
            {
                app.ui.dialog.DialogFactory.パズドラ連動を促すダイアログ作成();
                return;
            }
			
			StartCoroutine (トレジャー取得());
		}
		
		public virtual IEnumerator トレジャー取得 () {
			// Turning off the collider blocks repeat taps. Only トレジャー取得エラー時処理 turns it back on.
			_collider.enabled = false;
			
			if (Scene.Object.scene.currentMenu as menu.map.Menu) {
				((menu.map.Menu)Scene.Object.scene.currentMenu).onGetTreasure (this);
			}
			
			yield return null;
		}
		
		public void トレジャー取得成功時処理 () {
			// Setting isGet makes Update skip state and transform work from then on.
			data.isGet = true;
		}
		
		/// <summary>
		/// Resets the get flags and re-enables taps so the player can try again.
		/// </summary>
		public void トレジャー取得エラー時処理 () {
			data.isGet = false;
            _isGetEffect = false;
			_collider.enabled = true;
		}
		
		/// <summary>
		/// Plays the sound, hides the glow and spawns the collect effect under the sprite. It then
		/// fades the sprite and time limit to transparent over 0.25 s, waits 0.35 s and hides the
		/// effect. Because param is clamped at 1, the last frame is always fully transparent; at 60
		/// fps the fade takes about 15 frames.
		/// </summary>
		public virtual IEnumerator トレジャー取得演出 () {
            Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.トレジャー取得);

            _effectRoot.SetActive(false);

            var effect = BehaviourEx.loadPrefabFromResources(Scene.RadarTargetPrefabDirectory + "/Treasure/Eff_TresurePoint_Collect", _treasureSprite.gameObject);
            effect.SetActive(true);

            float time = 0f;
            float param = 0;
            Color fcol = _treasureSprite.color;
            Color tcol = _treasureSprite.color;
            tcol.a = 0;
            while (param < 1)
            {
                time += Time.deltaTime;
                param = time / 0.25f;
                if (param > 1) param = 1;

                var col = Color.Lerp(fcol, tcol, param);
                _treasureSprite.Color(col);

                _timeLimit.color = col;

                yield return null;
            }
            var particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);
            yield return wait(0.35f);

            effect.SetActive(false);
		}

        protected ui.dialog.Dialog 正体不明のトレジャーをタップした際のダイアログ作成()
        {
            return ui.dialog.OKボタン付きダイアログ.create().setup("正体不明のトレジャー"
                , Messages.GetMessage("「？」トレジャー")
                , Messages.GetMessage("「？」トレジャー/文言")
                , () => { }
            , null, true);
        }
    
        protected virtual ui.dialog.Dialog 取得範囲外のトレジャーをタップした際のダイアログ作成()
        {
            return ui.dialog.OKボタン付きダイアログ.create().setup("取得範囲外のトレジャー"
                , Messages.GetMessage("トレジャーにタッチ")
                , Messages.GetMessage("トレジャーにタッチ/文言")
                , () => { }
            , null, true);
        }

        /// <summary>
        /// Each atlas holds 64 treasure images. A stamp type's atlas id is stampType / 64 and its
        /// cell is stampType % 64, and -1 selects the placeholder.
        /// </summary>
        public class TreasureAtlasSelector
        {
            private const int TreasureTextures = 64;

            /// <summary>
            /// One material per atlas id, each created as a new copy of the "TreasureAtlas"
            /// resource the first time that id is requested.
            /// </summary>
            static Dictionary<int, Material> _materials = new Dictionary<int, Material>();
            public static Material _hatenaMaterial = null;
            /// <summary>
            /// -1 lazily loads the shared placeholder material. Any other value maps to a cached
            /// material per atlas, so stamp types 70 and 100 share the material for key 1.
            /// </summary>
            public static Material getMaterial(int stype)
            {
                if (stype == -1)
                {
                    if (_hatenaMaterial == null)
                    {
                        _hatenaMaterial = Resources.Load<Material>("TreasureAtlasHatena");
                    }
                    return _hatenaMaterial;
                }
                var key = stype / TreasureTextures;
                if (!_materials.ContainsKey(key))
                {
                    Material mat = new Material(Resources.Load<Material>("TreasureAtlas"));
                    _materials[key] = mat;
                    return mat;
                }
                return _materials[key];
            }

            /// <summary>
            /// Atlas 0 has no numeric suffix; stampType 130 gives atlas id 2 and the name
            /// "map/TresureAtlas2.png".
            /// </summary>
            public static string calcAtlasName(int stype)
            {
                var atlasId = calcAtlasId(stype);
                if (atlasId == 0)
                {
                    return "map/TresureAtlas.png";
                }
                return "map/TresureAtlas" + atlasId + ".png";
            }

            public static int calcAtlasId(int stype)
            {
                return stype / TreasureTextures;
            }

            public static int calcTextrueIdInAtlas(int stype)
            {
                return stype % TreasureTextures;
            }
        }

	}
	
}
