/*
 * Dialog that shows one treasure stamp card and animates the newly gained stamp. setup builds a
 * frame 600 wide whose content is the treasure list item for the given stamp type, drawn at
 * prevStampCount. It also schedules the stamp animation to run once the dialog has finished
 * opening. The animation highlights stamp prevStampCount + 1, adds the reward sound and shade when
 * awardGet is set, and then closes the dialog itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using app.ui.dialog;
using app.ui.dialog.parts;
using app.scene.maingame.menu.treasure;

namespace app.scene.maingame.menu.map.request
{
    /// <summary>
    /// トレジャーダイアログ
    /// </summary>
    public class トレジャーダイアログ : Dialog
    {
        public static トレジャーダイアログ create()
        {
            return Dialog.create<トレジャーダイアログ>();
        }

        public トレジャーダイアログ setup(int stype, int prevStampCount, bool awardGet)
        {
            this._frame = Frame.create(this.gameObject, (frame) =>
            {
                frame.setupNeme("トレジャーダイアログ")
                    .setupWidth(600f);

                frame.setupContent<app.scene.maingame.menu.treasure.ListViewItem>((anchor) =>
                {
                    var data = app.data.DataInterface.treasureAwardManger.award(stype);

                    var content = app.scene.maingame.menu.treasure.ListViewItem.create(anchor).setup(data, prevStampCount);
                    // Assigned inside the content factory because the list item only exists there.
                    // The animation starts after the open animation ends.
                    _onEndOpenAction = () => {
                        this.StartCoroutine(this.スタンプ獲得演出(content, prevStampCount, awardGet));
                    };
                    return content;
                });
            });
            return this;
        }

        private IEnumerator スタンプ獲得演出(ListViewItem listViewItem, int prevStampCount, bool awardGet)
        {
            Debug.Log("スタンプ獲得演出開始");
            yield return wait(0.5f);

            // Animates the stamp after the previous count; for example, prevStampCount 3 animates
            // stamp 4.
            yield return StartCoroutine(listViewItem.getEffect(prevStampCount + 1));

            if (awardGet)
            {
                briteren.framework.Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.報酬獲得, null);
                listViewItem.shade.gameObject.SetActive(true);
                yield return wait(0.75f);
            }

            // Before the close request, the sequence waits 0.5 s, then the stamp animation, then
            // 0.25 s, plus another 0.75 s when there is an award.
            yield return wait(0.25f);
            Debug.Log("スタンプ獲得演出終了");
            requestForClose(true);
        }
    }
}
