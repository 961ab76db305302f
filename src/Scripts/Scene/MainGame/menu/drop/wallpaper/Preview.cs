/*
 * Content of the wallpaper preview dialog. It shows a drop-exchange display for the wallpaper's
 * required drops, a body text, and a preview image that comes from the local cache or is
 * downloaded from the image server. setup(Wallpaper) builds the exchange display first and then
 * starts the image load; the sprite is applied later in a callback.
 */
using app.data.drop;
using briteren.framework.resource;
using UnityEngine;
using UnityEngine.UI;
using app.util;
using app.web.api;

namespace app.scene.maingame.menu.drop.wallpaper
{
    public class Preview : app.util.Behaviour
    {
        [SerializeField] Text _body;
        [SerializeField] Image _previewImage;
        [SerializeField] GameObject _dropExchangeRateAnchor;
        DropExchangeRate _dropExchangeRate;

        public static string prefabPath { get { return "Prefabs/Scene/MainGame/Menu/Drop/Wallpaper/Preview"; } }

        public static Preview create(GameObject parent)
        {
            return briteren.framework.util.BehaviourEx.loadPrefabFromResources<Preview>(prefabPath, parent);
        }

        public string body
        {
            set
            {
                Debug.Assert(_body != null);
                _body.text = value;
            }
        }

        public DropExchangeRate dropExchangeRate
        {
            get
            {
                return _dropExchangeRate;
            }
        }
        /// <summary>
        /// Returns before the image arrives; the sprite is set asynchronously by 画像のセットアップ.
        /// </summary>
        public Preview setup(app.data.drop.award.Wallpaper wallpaper)
        {
            setup(wallpaper.drops);
            画像のセットアップ(_previewImage, wallpaper.previewImagePath);
            return this;
        }

        /// <summary>
        /// The same relative path forms both the download URL, after App.imageServer, and the cache
        /// file path, after App.imageCachePath.
        /// </summary>
        public void 画像のセットアップ(Image image, string path)
        {
            Downloader resourceRequest = new Downloader()
            {
                url = App.imageServer + path,
                header = ApiCrypto.defaltHeaders,
            };

            briteren.framework.resource.DownloadCache.loadSpriteFromCacheOrDownload(resourceRequest, App.imageCachePath + path,
                (sprite) =>
                {
                    // A null sprite with no exception leaves whatever sprite the Image already
                    // had.
                    if (sprite != null)
                    {
                        image.sprite = sprite;
                    }
                },
                (exception) =>
                {
                    // On a load failure the whole image object is hidden rather than left blank.
                    image.gameObject.SetActive(false);
                }
            );
        }

        /// <summary>
        /// A new DropExchangeRate is created under the anchor on each call, so calling this twice
        /// leaves two displays.
        /// </summary>
        void setup(app.data.Drops need)
        {
            _dropExchangeRate = DropExchangeRate.create(_dropExchangeRateAnchor);
            _dropExchangeRate.setup(need);
            _dropExchangeRate.gameObject.SetActive(true);
            // The display is placed at the anchor's origin, sized 650 by 64, and its children are
            // centred.
            _dropExchangeRate.transform.localPosition = new Vector3(0, 0);
            _dropExchangeRate.GetComponent<RectTransform>().sizeDelta = new Vector3(650, 64);
            _dropExchangeRate.GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;
            // The body always shows the message keyed 交換ドロップ数不足/文言, whatever the drop counts are.
            body = Messages.GetMessage("交換ドロップ数不足/文言");
        }
    }
}
