/*
 * Draws one monster on the radar and handles taps on it. create instantiates the prefab and setup
 * binds a Target, loads its atlas cell asynchronously and can play a grow-in animation. Update
 * keeps the sprite facing the camera and placed from its longitude and latitude until the monster
 * is collected or its fade starts. A tap disables the collider and passes the view to the map
 * Menu. 取得成功時処理 and 取得エラー時処理 set the shared Target's isGet flag and the view's state, and 取得演出
 * fades the sprite out and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using briteren.framework.util;
using app.scene.maingame.menu.collection;

namespace app.scene.maingame.radar.target.monster
{
    /// <summary>
    /// レーダー上のモンスター
    /// </summary>
    public class View : target.View, UnityEngine.EventSystems.IPointerUpHandler
    {
        /// <summary>
        /// The bound Target is shared with DataInterface.monsterTargets, so setting isGet here is
        /// seen by TargetFactory and ViewManager.
        /// </summary>
        public data.radar.monster.Target _data;
        public data.radar.monster.Target data { get { return _data; } }
        [SerializeField] protected FreeSprite _monsterSprite;
        [SerializeField] protected Collider _collider;
        /// <summary>
        /// Set on success so Update stops repositioning the object while it fades out.
        /// </summary>
        protected bool _isGetEffect = false;

        // モンスター画像アトラス一枚のモンスター数
        private const int MonsterTextures = 64;

        public static View create(GameObject parent)
        {
            var obj = BehaviourEx.loadPrefabFromResources(Scene.RadarTargetPrefabDirectory + "/Monster/View", parent);
            obj.SetActive(true);
            return obj.GetComponent<View>();
        }

        public View setup(data.radar.monster.Target target, bool appearEffect)
        {
            _data = target;
            // Hidden until the atlas arrives; if the download fails it stays hidden and only an
            // error is logged.
            _monsterSprite.gameObject.SetActive(false);

            MonsterAtlasManager.get(_data.mid, sprite =>
            {
                _monsterSprite.sharedTexture = sprite.texture;
                _monsterSprite.divideSize = MonsterTextures;
                // Monster IDs start at 1 and each atlas holds 64 cells. Example: mid 1 gives cell
                // 0, mid 64 gives cell 63, and mid 65 wraps to cell 0 of its own atlas.
                _monsterSprite.animNum = (_data.mid - 1) % MonsterTextures;
                _monsterSprite.gameObject.SetActive(true);
            }, () =>
            {
                Debug.LogError("モンスター画像ダウンロード: 失敗");
            });

            // Places the view right away so it is not drawn at the prefab's position before the
            // first Update.
            updateTransform();

            if (appearEffect)
            {
                // Scales the object from zero to full size over 0.5 seconds.
                StartCoroutine(出現演出());
            }

            return this;
        }

        protected void Update()
        {
            // Collected or fading monsters are left where they are.
            if (data.isGet || _isGetEffect)
            {
                return;
            }

            updateTransform();
        }

        public void updateTransform()
        {
            var cameraDirection = Scene.Object.scene.sceneSetting.mainCamera.gameObject.transform.forward;
            // Looking at a point along the camera's forward direction makes the sprite face the
            // same way as the camera, so it reads as a billboard.
            _monsterSprite.transform.LookAt(_monsterSprite.transform.position + cameraDirection);

            // Recomputed every frame from the current zoom level, so the monster follows changes
            // in zoom and in the screen centre.
            Vector3 position = Scene.Object.scene.radar.画面中心からの座標(data.longitude, data.latitude, Scene.Object.scene.radar.radarScale.zoomLv);
            transform.localPosition = position;
        }

        // タップ (コライダーに当たったポインター)
        void UnityEngine.EventSystems.IPointerUpHandler.OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // A disabled collider means a get is already in progress, so the tap is ignored.
            if (_collider.enabled) OnPointerUp();
        }

        public void OnPointerUp()
        {
            // Three guards, checked in order: the radar must accept input, no treasure get may be
            // in progress, and this monster must not already be collected.
            if (!Radar.InputPermitCheck())
            {
                return;
            }

            if (treasure.ViewManager.instance.isGetting)
            {
                return;
            }

            if (data.isGet)
            {
                return;
            }

            StartCoroutine(モンスター取得());
        }

        public IEnumerator モンスター取得()
        {
            // Blocks further taps until 取得エラー時処理 enables the collider again.
            _collider.enabled = false;

            // The request is sent only when the current menu is the map Menu; otherwise nothing is
            // sent.
            if (Scene.Object.scene.currentMenu as menu.map.Menu)
            {
                ((menu.map.Menu)Scene.Object.scene.currentMenu).onGetMonster(this);
            }

            yield return null;
        }

        public void 取得成功時処理()
        {
            data.isGet = true;
            _isGetEffect = true;
        }

        public void 取得エラー時処理()
        {
            // Restores the tappable state so the player can try again.
            data.isGet = false;
            _isGetEffect = false;
            _collider.enabled = true;
        }

        public IEnumerator 取得演出()
        {
            float time = 0f;
            float param = 0f;
            Color fcol = new Color(1f, 1f, 1f, 1f);
            Color tcol = new Color(1f, 1f, 1f, 0f);

            // フェードアウト
            while (param < 1f)
            {
                time += Time.deltaTime;
                // The fade lasts 0.25 seconds. param is clamped to 1 so the last frame is fully
                // transparent before the object is destroyed.
                param = time / 0.25f;
                if (param > 1f) param = 1f;

                _monsterSprite.Color(Color.Lerp(fcol, tcol, param));
                yield return null;
            }

            Destroy(gameObject);
        }

        /// <summary>
        /// 出現演出(拡大しながら現れる)
        /// </summary>
        private IEnumerator 出現演出()
        {
            float time = 0f;
            float param = 0f;

            while (param < 1f)
            {
                time += Time.deltaTime;
                param = time / 0.5f;
                if (param > 1f) param = 1f;

                transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, param);
                yield return null;
            }
        }
    }
}
