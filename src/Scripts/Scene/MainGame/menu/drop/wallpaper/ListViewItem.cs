/*
 * A drop-menu list entry for one wallpaper award. Free wallpapers are drawn as already received,
 * and the base class handles the drop-count display for the rest. A tap plays the confirm sound
 * and then takes the first branch that applies: a free wallpaper starts a Download request, an
 * exchangeable one starts an Exchange request, and otherwise a preview dialog opens. Each branch
 * waits for its request or dialog before the coroutine ends.
 */
using app.data.drop.award;
using app.ui.dialog.parts;
using app.web.api;
using briteren.framework;
using briteren.framework.resource;
using briteren.framework.util;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using app.ui.dialog;
using app.scene.maingame.menu.drop.wallpaper.request;
using app.sound;
using app.scene.maingame.menu.drop;
using app.scene.maingame.menu.drop.request;

namespace app.scene.maingame.menu.drop.wallpaper
{
    public class ListViewItem : app.scene.maingame.menu.drop.ListViewItem
    {
        [SerializeField] Image _receivedImage;

        static string prefabPath = "Prefabs/Scene/MainGame/Menu/Drop/WallPaper/ListViewItem";

        /// <summary>
        /// Casts the base class's award and gives null if it is not a Wallpaper.
        /// </summary>
        Wallpaper award { get { return _award as Wallpaper; } }

        public static new ListViewItem create(GameObject parent)
        {
            return BehaviourEx.loadPrefabFromResources<ListViewItem>(prefabPath, parent);
        }

        protected override void 所持ドロップ数変化時処理()
        {
            // A free wallpaper skips the base drop-count logic: the shade is hidden, the received
            // mark is shown, and the exchange rate is faded to 35% opacity.
            if (award.isFree)
            {
                _shade.gameObject.SetActive(false);
                _receivedImage.gameObject.SetActive(true);
                _dropExchangeRate.alpha = 0.35f;
            }
            else
            {
                base.所持ドロップ数変化時処理();
            }
        }

        protected override IEnumerator 選択時処理()
        {
            Managers.soundManager.requestPlay(sound.SoundResourcesList.Type.決定);

            if (award.isFree)
            {
                // The Download component lives on this item's GameObject and is started at once;
                // its permission check and dialogs drive the rest.
                var request = gameObject.AddComponent<Download>().setup(award).start();
                yield return wait(request);
                yield break;
            }

            // Checked only after the free case, so a free wallpaper never reaches the exchange
            // request.
            if (_dropExchangeRate.isChangable())
            {
                var request = gameObject.AddComponent<app.scene.maingame.menu.drop.request.Exchange>().setup(award).start();
                yield return wait(request);
                yield break;
            }

            yield return wait(壁紙プレビューダイアログ作成());
            yield break;
        }

        private Dialog 壁紙プレビューダイアログ作成()
        {
            // The dialog's content is a Preview built from this wallpaper; the second callback is
            // empty, so closing the dialog only dismisses it.
            return 戻るボタン付きダイアログ.create().setup(
                "壁紙プレビュー",
                _award.name,
                (dialog) =>
                {
                    dialog.setupContent<Preview>((anchor) =>
                    {
                        return Preview.create(anchor).setup(award);
                    });
                },
                () =>
                {
                }
            );
        }
    }
}
