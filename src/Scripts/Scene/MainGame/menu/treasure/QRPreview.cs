/*
 * Shows a QR preview panel, filled by one of two setup overloads. One encodes a code string into a
 * QR texture and fills the code and expiry texts. The other loads a prepared image for a numeric
 * id from the image server or the local cache. Only sprites built by the first overload are kept
 * in _qrSprite and freed in OnDestroy.
 */
using briteren.framework.resource;
using briteren.framework.util;
using System;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;

namespace app.scene.maingame.menu.treasure
{
    /// <summary>
    /// 多機能トレジャー取得時のQRプレビュー
    /// </summary>
    public class QRPreview : MonoBehaviourEx
    {
        [SerializeField]
        private Image _previewImage;

        [SerializeField]
        private Text _codeText;

        [SerializeField]
        private Text _expirationText;

        private Sprite _qrSprite;

        public static string prefabPath
        {
            get { return "Prefabs/Scene/MainGame/Menu/Treasure/QRPreview"; }
        }

        public static QRPreview create(GameObject anchor)
        {
            return BehaviourEx.loadPrefabFromResources<QRPreview>(prefabPath, anchor);
        }

        /// <summary>
        /// コードのQR画像を作って表示する(versionはQRの型番, 0なら自動)
        /// </summary>
        public QRPreview setup(string code, int version, DateTime expiration)
        {
            // A version of zero or below becomes null, which leaves ZXing to choose the version
            // itself.
            var writer = new BarcodeWriterGeneric
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions
                {
                    Width = 256,
                    Height = 256,
                    Margin = 1,
                    QrVersion = version > 0 ? version : (int?)null,
                },
            };
            var matrix = writer.Encode(code);

            var black = new Color32(0, 0, 0, 255);
            var white = new Color32(255, 255, 255, 255);
            var pixels = new Color32[matrix.Width * matrix.Height];
            // Texture2D rows run from the bottom up, so matrix row y is written to texture row
            // Height-1-y; with 256 rows, row 0 lands in row 255.
            for (int y = 0; y < matrix.Height; y++)
            {
                for (int x = 0; x < matrix.Width; x++)
                {
                    //テクスチャは下の行から
                    pixels[(matrix.Height - 1 - y) * matrix.Width + x] = matrix[x, y] ? black : white;
                }
            }
            var texture = new Texture2D(matrix.Width, matrix.Height);
            texture.SetPixels32(pixels);
            texture.Apply();
            // The sprite is kept in _qrSprite so that OnDestroy can free both the sprite and the
            // texture this method created.
            _previewImage.sprite = _qrSprite = Sprite.Create(texture, new Rect(0, 0, matrix.Width, matrix.Height), new Vector2(0.5f, 0.5f));

            _codeText.text = code;
            // Only the minute is zero-padded, so hour 9 and minute 5 print as 9:05, and hour and
            // month get no leading zero.
            _expirationText.text = expiration.Year + "/" + expiration.Month + "/" + expiration.Day
                + " " + expiration.Hour + ":" + string.Format("{0:D2}", expiration.Minute) + "まで";
            return this;
        }

        void OnDestroy()
        {
            // Nothing to free when only the download overload ran, since it never sets _qrSprite.
            if (_qrSprite == null) return;
            Destroy(_qrSprite.texture);
            Destroy(_qrSprite);
        }

        public void setup(int taid)
        {
            // The id is zero-padded to four digits, so 7 becomes 0007.jpg; this name is used for
            // both the server path and the cache file.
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
                    // A null sprite on success leaves the current image as it is, while a failed
                    // load hides the image object instead.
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
