/*
 * Shows one title-screen banner taken from the settings' prpad.banners list. requestShow starts
 * ready, which picks a banner with a rotating saved counter and downloads its image as a sprite.
 * It then shows the banner, wires a tap to open its link, slides it up, and advances the counter.
 * It returns quietly when there is no list or the list is empty. A failed image download is only
 * logged.
 */
using System;
using System.Collections;
using System.IO;
using app.util;
using app.web.api;
using briteren.framework;
using briteren.framework.resource;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace app.scene.title
{
    public class Banner : app.util.Behaviour
    {
        [SerializeField]
        Button _button;
        [SerializeField]
        Image _image;

        public void requestShow()
        {
            StartCoroutine(ready());
        }

        IEnumerator ready()
        {
            // The null and empty checks must come before the modulo, because a count of zero would
            // divide by zero.
            if(app.data.DataInterface.setting.prpad == null || app.data.DataInterface.setting.prpad.banners == null)
                yield break;
                
            if (app.data.DataInterface.setting.prpad.banners.Count == 0)
                yield break;
            
            // Example: a saved counter of 7 with 3 banners gives index 1. The counter is
            // incremented only after a successful download, so a banner whose image fails is
            // picked again next time.
            int index = LocalSaveManager.cache.banner % app.data.DataInterface.setting.prpad.banners.Count;

            string url = app.data.DataInterface.setting.prpad.banners[index].link;
            string image = app.data.DataInterface.setting.prpad.banners[index].img;

            var header = ApiCrypto.defaltHeaders;
            // The sprite covers the whole texture, and a Vector2.zero pivot puts its origin at the
            // bottom-left corner.
            ObservableWWW.GetWWW(image, header).Select(www => Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero))
                .Catch<Sprite, Exception>(error => Observable.Throw<Sprite>(error))
                .Subscribe(delegate (Sprite sprite)
                {
                    Debug.Log("バナー画像ダウンロード成功");

                    setup(url, sprite);

                    StartCoroutine(slideIn());

                    LocalSaveManager.cache.banner++;

                }, delegate (System.Exception exception)
                {
                    Debug.Log("バナー画像ダウンロード失敗");
                }).AddTo(gameObject);
        }

        void setup(string url, Sprite sprite)
        {
            _image.sprite = sprite;
            _image.gameObject.SetActive(true);
            _button.OnClickAsObservable().Where(_ => Input.touchCount == 1).Subscribe(delegate (Unit _)
            {
                // Opens the link captured for this banner at setup time.
                Framework.OpenURL(url);
            }).AddTo(gameObject);
        }

        IEnumerator slideIn()
        {
            Debug.Log("バナースライドイン");

            yield return null;

            var to = transform.localPosition;
            // Slides the banner 128 local units upward over 0.15 seconds.
            to.y += 128;
            var tweener = gameObject.tweenController().TweenPosition(to, 0.15f, false, EaseType.easeInQuad, LoopStyle.Once);
            yield return wait(tweener);
        }

    }
}
