using briteren.framework.resource;
using briteren.framework.util;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.maingame.menu.treasure
{
    /// <summary>
    /// 多機能トレジャー取得時のQRプレビュー
    /// </summary>
    public class QRPreview : MonoBehaviourEx
    {
        [SerializeField]
        private Image _previewImage;

        public static string prefabPath
        {
            get { return "Prefabs/Scene/MainGame/Menu/Treasure/QRPreview"; }
        }

        public void setup(int taid)
        {
            var url = taid.ToString("D4") + ".jpg";
            var downloader = new Downloader()
            {
                url = App.imageServer + "qr/" + url,
                header = app.web.api.ApiCrypto.defaltHeaders,
            };
            DownloadCache.loadSpriteFromCacheOrDownload(downloader, App.imageCachePath + "TestQR/" + url,
                //成功
                sprite =>
                {
                    if (sprite != null)
                    {
                        _previewImage.sprite = sprite;
                    }
                },
                //失敗
                exception =>
                {
                    _previewImage.gameObject.SetActive(false);
                }
            );
        }
    }
}
