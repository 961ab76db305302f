/*
 * A privacy-policy agreement dialog. Agree leads to a final Yes/No confirmation: Yes sets the app
 * terms agreement flag, and No starts over at the terms dialog. Disagree shows an OK notice that
 * reopens this dialog. A policy button in the text view opens the action URL of each prpad.other
 * item whose tag contains either spelling of the policy label.
 */
using System;
using static app.data.bootstrap.prpad;
using app.scene.termsOfUse;
using app.ui.dialog;
using app.ui.dialog.parts;
using app.ui.parts.textView;
using briteren.framework;
using UniRx;
using UnityEngine;

namespace app.scene.title.request
{
    public class プライバシーポリシー同意ダイアログ : 同意ボタン付きダイアログ
    {
        public static プライバシーポリシー同意ダイアログ create()
        {
            return app.ui.dialog.Dialog.create<プライバシーポリシー同意ダイアログ>();
        }

        public プライバシーポリシー同意ダイアログ setup()
        {
            setup("プライバシーポリシー同意ダイアログ",
                Messages.GetMessage("プライバシー・ポリシー"),
                Messages.GetMessage("プライバシー・ポリシー同意/文言") + "\n",
                delegate
                {
                    最終確認ダイアログ作成();
                },
                delegate
                {
                    同意必要ダイアログ作成();
                });

            // Finds the text view built by the base setup, including inactive children, so this
            // must run after setup.
            var textView = GetComponentInChildren<TextView>(true);
            プライバシーポリシーボタン作成(textView.gameObject);
            return this;
        }

        void プライバシーポリシーボタン作成(GameObject parent)
        {
            PrivacyPolicyButton button = PrivacyPolicyButton.create(parent);
            button.gameObject.SetActive(true);
            button.button.OnClickAsObservable().Where(_ => Input.touchCount == 1).Subscribe(delegate (UniRx.Unit _)
            {
                プライバシーポリシー表示();
            }).AddTo(gameObject);
        }


        void プライバシーポリシー表示()
        {
            foreach (ListItem item in app.data.DataInterface.setting.prpad.other)
            {
                // Both spellings are matched, with and without the middle dot. Each matching item
                // opens its URL.
                if (item.tag.Contains("プライバシーポリシー") || item.tag.Contains("プライバシー・ポリシー"))
                {
                    Framework.OpenURL(item.action);
                }
            }
        }

        private Dialog 同意必要ダイアログ作成()
        {
            return OKボタン付きダイアログ.create().setup("プライバシー・ポリシー同意必要", null,
                Messages.GetMessage("プライバシー・ポリシー/同意が必要"), delegate
                {
                    create().setup();
                });
        }

        private Dialog 最終確認ダイアログ作成()
        {
            return YesNoボタン付きダイアログ.create().setup("各同意最終確認", null, Messages.GetMessage("各同意最終確認/文言"), delegate
            {
                // Setting the flag is the only effect of Yes.
                app.data.DataInterface.flags.アプリ利用規約同意フラグ = true;
            }, delegate
            {
                // No restarts from the terms dialog, so both agreements have to be given again.
                利用規約同意ダイアログ.create().setup();
            });
        }

    }
}
