/*
 * A terms-of-use agreement dialog. Agree opens the privacy-policy dialog. Disagree shows an OK
 * notice whose button recreates this dialog. Inside the dialog's text view it adds a terms button
 * that opens the action URL of each prpad.other item whose tag contains the terms label.
 */
using System;
using static app.data.bootstrap.prpad;
using app.scene.termsOfUse;
using app.ui.dialog;
using app.ui.parts.textView;
using briteren.framework;
using UniRx;
using UnityEngine;

namespace app.scene.title.request
{
    public class 利用規約同意ダイアログ : 同意ボタン付きダイアログ
    {
        public static 利用規約同意ダイアログ create()
        {
            return app.ui.dialog.Dialog.create<利用規約同意ダイアログ>();
        }

        public 利用規約同意ダイアログ setup()
        {
            setup("利用規約同意ダイアログ",
                Messages.GetMessage("利用規約"),
                Messages.GetMessage("利用規約/テキスト") + "\n",
                delegate
                {
                    プライバシーポリシー同意ダイアログ.create().setup();
                },
                delegate
                {
                    同意必要ダイアログ作成();
                });

            // The search includes inactive children. It must follow the base setup call, which
            // builds the text view.
            var textView = GetComponentInChildren<TextView>(true);
            利用規約ボタン作成(textView.gameObject);
            return this;
        }

        void 利用規約ボタン作成(GameObject parent)
        {
            TermsOfUseButton button = TermsOfUseButton.create(parent);
            button.gameObject.SetActive(true);
            button.button.OnClickAsObservable().Where(_ => Input.touchCount == 1).Subscribe(delegate (UniRx.Unit _)
            {
                利用規約表示();
            }).AddTo(gameObject);
        }


        void 利用規約表示()
        {
            // Every matching item is opened, so several matching tags open several URLs.
            foreach (ListItem item in app.data.DataInterface.setting.prpad.other)
            {
                if (item.tag.Contains("利用規約"))
                {
                    Framework.OpenURL(item.action);
                }
            }
        }

        private Dialog 同意必要ダイアログ作成()
        {
            return OKボタン付きダイアログ.create().setup("利用規約同意必要ダイアログ", null,
                Messages.GetMessage("利用規約/同意が必要"), delegate
                {
                    // Dismissing the notice starts the terms dialog again from a fresh instance.
                    create().setup();
                });
        }
    }
}
