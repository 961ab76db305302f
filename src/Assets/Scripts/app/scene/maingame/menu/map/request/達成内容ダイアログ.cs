/*
 * Buttonless dialog that shows a single achievement in its completed state and closes itself after
 * a short timed sequence. setup builds a frame 600 wide with its background image disabled and
 * fills it with an achievement list item prepared for the completion animation. 演出 starts once the
 * dialog has opened: it waits 0.5 seconds, plays the reward sound, waits another 1.5 seconds and
 * then requests close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using app.ui.dialog;
using app.ui.dialog.parts;
using app.scene.maingame.menu.achievement;
using UnityEngine.UI;
using UniRx;

namespace app.scene.maingame.menu.map.request
{
    /// <summary>
    /// 達成内容ダイアログ
    /// </summary>
    public class 達成内容ダイアログ : ボタン無しダイアログ
    {
        public static 達成内容ダイアログ create()
        {
            return Dialog.create<達成内容ダイアログ>();
        }

        public 達成内容ダイアログ setup(app.data.Achievements.Status achievementStatus)
        {
            setup(
                name: "達成内容ダイアログ",
                message: null,
                setupContentAction: (frame) =>
                {
                    frame.setupWidth(600f);
                    // Disabling the frame's Image hides its background, so only the list item is
                    // visible.
                    frame.GetComponent<Image>().enabled = false;
                    frame.setupContent<ListViewItem>((anchor) =>
                    {
                        var content = ListViewItem.create(anchor).setupCompleteAnimation(achievementStatus);

                        // Set inside the content factory so the sequence receives the created
                        // item; it runs only after the open animation finishes.
                        _onEndOpenAction = () =>
                        {
                            this.StartCoroutine(this.演出(content));
                        };

                        return content;
                    });
                }
            );
            return this;
        }

        private IEnumerator 演出(ListViewItem listViewItem)
        {
            Debug.Log("達成内容ダイアログ/演出/開始");
            yield return wait(0.5f);
            briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.報酬獲得, null);

            yield return wait(0.75f);

            yield return wait(0.75f);


            Debug.Log("達成内容ダイアログ/演出/終了");
            // In アチーブメント達成処理, the reward dialog follows once this dialog has closed.
            requestForClose(true);
        }
    }
}
