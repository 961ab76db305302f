/*
 * One-time onboarding dialogs for the main scene. The welcome dialog appears if its flag is unset.
 * After it closes, the link-complete dialog appears if the account is linked and the tutorial flag
 * is unset. Each dialog's OK sets its flag, so it does not appear again, and the component then
 * destroys itself.
 */
using briteren.framework;
using briteren.framework.util;
using UnityEngine;
using System.Collections;

namespace app.scene.maingame.request
{
	
	internal class Startup : app.util.Behaviour
	{
		public Startup start()
		{
		    StartCoroutine(実行());
		    return this;
		}

        IEnumerator 実行()
        {
            Debug.Log("スタートアップ処理/実行");

            if (ようこそダイアログ表示)
            {
                yield return wait(ようこそダイアログの作成());
            }

            if (トレジャーを探そう表示)
            {
                yield return wait(トレジャーを探そうダイアログ作成());
            }

            // Removes only this component; its GameObject is left in place.
            Destroy(this);
        }

        bool ようこそダイアログ表示
        {
            get
            {
                // Shown until the welcome dialog's OK handler sets the flag.
                return !data.DataInterface.flags.ようこそフラグ;
            }
        }

        ui.dialog.Dialog ようこそダイアログの作成()
        {
            return ui.dialog.OKボタン付きダイアログ.create().setup(
                "ようこそダイアログ"
                , Messages.GetMessage("ようこそ！")
                , Messages.GetMessage("ようこそ！/文言")
                , () => {
                    data.DataInterface.flags.ようこそフラグ = true;
                }
	            , null, true
            );

        }

        bool トレジャーを探そう表示
        {
            get
            {
                // Requires an established link, and is skipped once the tutorial flag has been
                // set.
                return App.link.isLinked
                    && !data.DataInterface.flags.チュートリアルフラグ;
            }
        }

        ui.dialog.Dialog トレジャーを探そうダイアログ作成()
        {
            return ui.dialog.OKボタン付きダイアログ.create().setup(
                "パズドラ連動完了"
                , Messages.GetMessage("パズドラ連動完了")
                , Messages.GetMessage("パズドラ連動完了/文言")
                , () => {
                    data.DataInterface.flags.チュートリアルフラグ = true;
                }
	            , null, true
            );

        }
    }
}
