/*
 * A Yes/No dialog asking whether to run despite maintenance. Yes calls the supplied onOk, and No
 * does nothing.
 */
using System;
using app.ui.dialog.parts;
using app.ui.dialog;
using briteren.framework;

namespace app.scene.title.request
{
    public class メンテナンス無視確認ダイアログ : YesNoボタン付きダイアログ
    {
        public static メンテナンス無視確認ダイアログ create()
        {
            return Dialog.create<メンテナンス無視確認ダイアログ>();
        }

        public メンテナンス無視確認ダイアログ setup(System.Action onOk)
        {
            setup("メンテナンス無視", "メンテナンス無視", "メンテナンス中です\n無視して実行しますか?",
                delegate
                {
                    onOk();
                }, delegate
                {
                });


            return this;
        }
    }
}
