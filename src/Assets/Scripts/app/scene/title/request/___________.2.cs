/*
 * A maintenance dialog that shows the server's maintenance message, or a default text when there
 * is none, above a loading animation. A MentenanceMessageFetch attached to the text view re-polls
 * the server every Interval seconds. Each result is passed to メンテナンス状況確認時, which shows a non-empty
 * message in place of the old text. An empty result closes the dialog and jumps to the title, but
 * only when the text shown is not the default one.
 */
using app.ui.dialog;
using app.ui.dialog.parts;
using app.ui.parts.textView;
using briteren.framework;
using UnityEngine;
using UniRx;

namespace app.scene.title.request
{
    public class メンテナンスダイアログ : Dialog
    {
        /// <summary>
        /// Assigned inside the content callback, and read later by each poll result.
        /// </summary>
        private TextView _textView;

        public static メンテナンスダイアログ create()
        {
            return Dialog.create<メンテナンスダイアログ>();
        }

        public メンテナンスダイアログ setup()
        {
            var message = Messages.GetMessage("メンテナンス中/文言");

            // A non-empty server message replaces the default text.
            if (!string.IsNullOrEmpty(app.data.DataInterface.setting.pabase.mmsg))
                message = app.data.DataInterface.setting.pabase.mmsg;

            _frame = createFrame(message);
            return this;
        }

        private Frame createFrame(string message)
        {
            return Frame.create(gameObject, delegate (Frame layout)
            {
                layout.setupNeme("メンテナンス中").setupTitle(Messages.GetMessage("通信エラー")).setupContent(delegate (GameObject anchor)
                {
                    var textView = app.ui.parts.textView.TextView.create(anchor);
                    _textView = textView;
                    textView.setText(message);

                    // The fetcher lives on the text view's GameObject and the subscription is tied
                    // to the text view, so polling stops when the text view is destroyed.
                    var messageFetch = textView.gameObject.AddComponent<MentenanceMessageFetch>();
                    messageFetch.messageFetch.Subscribe(delegate (string msg)
                    {
                        メンテナンス状況確認時(msg);
                    }).AddTo(textView);

                    return textView;
                }).setupContent(delegate (GameObject anchor)
                {
                    return LoadingAnimation.create(anchor);
                });
            });
        }

        void メンテナンス状況確認時(string message)
        {
            Debug.Log("メンテナンス状況確認時");
            // Example: the dialog shows the server text "X" and a poll returns empty, so the
            // dialog closes. If the default text is showing because mmsg was empty at setup, an
            // empty poll leaves the dialog open.
            if (string.IsNullOrEmpty(message))
            {
                if (_textView.text != Messages.GetMessage("メンテナンス中/文言"))
                    メンテナンス終了時();
            }
            else
            {
                Debug.Log("メンテナンス継続中...");
                _textView.setText(message);
            }
        }

        void メンテナンス終了時()
        {
            Debug.Log("メンテナンス終了時");
            requestForClose();
            App.RequestJumpToTitle();
        }

    }
}
