/*
 * Builds dialogs and menus from reusable parts. Each factory method hands Dialog.create an
 * initializer that names the dialog, sets its title, adds text, loading-animation or custom
 * content and a list of button setups, and wires each button's tap action. Where closing is
 * requested, the base class's close action is combined in front of the caller's callback, so the
 * dialog closes and then the callback runs. The communication-error dialogs instead keep the
 * dialog open, swap the buttons for a loading animation and call back after a delay. Menu wraps a
 * menu part with open and close coroutines and events.
 */
using app.data;
using app.ui.parts.dialog;
using app.ui.parts.textView;
using briteren.framework.util;
using System;
using UniRx;

namespace app.ui
{
    public class DialogFactory
    {
        /// <summary>
        /// Delegate addition runs its operands left to right, so close + onOk requests the close
        /// first and then calls onOk; if onOk is null, Delegate.Combine returns the close action
        /// alone, so a null callback is allowed.
        /// </summary>
        public static Action ダイアログ閉じるアクション(Dialog dialog)
        {
            return () => dialog.requestForClose();
        }
    }

    public class 通信関連ダイアログファクトリ : DialogFactory
    {
        /// <summary>
        /// Starts from Define.Api.defaultRetryDuration and uses setting.pabase.rs only when both
        /// pabase and rs are non-null; for example an rs of 5 gives 5, and a missing pabase gives
        /// the default.
        /// </summary>
        private static int getRetryDuration()
		{
			int retryDuration = Define.Api.defaultRetryDuration;
			if (DataInterface.setting.pabase != null && DataInterface.setting.pabase.rs != null)
			{
				retryDuration = (int)DataInterface.setting.pabase.rs;
			}

			return retryDuration;
		}

		/// <summary>
		/// 通信中ダイアログを作る
		/// </summary>
		/// <returns>通信中ダイアログ</returns>
        public static Dialog 通信中ダイアログの作成()
        {
            // No buttons are added, so this dialog stays until some caller closes it; the loading
            // animation is added before the text and needs no setup.
            Action<Dialog> dialogInitializer = (dialog) =>
            {
                dialog
                    .setupNeme("通信中ダイアログ")
                    .setupTitle(Messages.GetMessage("通信中"))
                    .setupContent((Action<LoadingAnimation>)((content) =>
                    {
                    }), content: LoadingAnimation.prefabPath, remainBeforeContent: true)
                    .setupContent((Action<TextView>)((content) =>
                    {
                        content.setText(Messages.GetMessage("通信中/文言"));
                    }), content: TextView.prefabPath, remainBeforeContent: true)
                ;
            };
            return Dialog.create(dialogInitializer);
        }

        /// <summary>
        /// 通信エラーダイアログを作る
        /// </summary>
        /// <returns>通信エラーダイアログ</returns>
        public static Dialog 通信エラーダイアログ作成(string name, Exception exception, Action onOk, string url)
		{
			// The retry delay is read once, when the dialog is built, not when OK is tapped.
			var retryDuration = getRetryDuration();
			// The message always gets two line breaks appended; only an ApiError adds a third line
			// break and its ToString text, so other exceptions show just the localized message.
			string jsonErrorMessage = "\n\n";
		    if (exception is app.web.api.ApiError)
			{
				jsonErrorMessage += "\n" + exception.ToString();
			}

			// Declared null first so the onOk lambda can refer to the dialog; that lambda runs
			// only on a tap, after the variable has been assigned.
			Dialog communication_error_Dialog = null;
            communication_error_Dialog = OKボタン付きダイアログファクトリ.メッセージダイアログ作成(
                name,
                Messages.GetMessage("通信エラー"),
                Messages.GetMessage("通信エラー/文言") + jsonErrorMessage,
                onOk: () =>
                {
                    // With close false the tap does not close the dialog; instead the button row
                    // is hidden, a loading animation is added, and after delay(retryDuration) the
                    // caller's onOk runs and then the dialog is closed.
                    communication_error_Dialog.GetComponentInChildren<Buttons>().gameObject.SetActive(false);
                    communication_error_Dialog.setupContent((Action<LoadingAnimation>)((content) =>
                    {
                    }), content: LoadingAnimation.prefabPath, remainBeforeContent: true);
                    Action retryAction = () =>
                    {
                        onOk();
                        communication_error_Dialog.requestForClose();
                    };
                    communication_error_Dialog.StartCoroutine(communication_error_Dialog.delay(retryDuration, retryAction));
                },
                close: false
            );
			return communication_error_Dialog;
        }

        /// <summary>
        /// 予期せぬエラーダイアログを作る
        /// </summary>
        /// <returns>予期せぬエラーダイアログ</returns>
		public static Dialog 予期せぬエラーダイアログ作成(Exception exception, Action onOk)
		{
			// Uses a fixed delay of 2 instead of the configured retry duration; otherwise the tap
			// follows the same hide, wait, call back and close sequence as the communication-error
			// dialog.
			int retryDuration = 2;

			Dialog unexpected_error_Dialog = null;
			unexpected_error_Dialog = OKボタン付きダイアログファクトリ.メッセージダイアログ作成(
                "予期せぬエラー",
                Messages.GetMessage("通信エラー"),
                Messages.GetMessage("予期せぬエラーです。\nタイトル画面に戻ります。"),
                onOk:  () =>
                {
                    unexpected_error_Dialog.GetComponentInChildren<Buttons>().gameObject.SetActive(false);
                    unexpected_error_Dialog.setupContent((Action<LoadingAnimation>)((content) =>
                    {
                    }), content: LoadingAnimation.prefabPath, remainBeforeContent: true);
                    Action retryAction = () =>
                    {
                        onOk();
                        unexpected_error_Dialog.requestForClose();
                    };
                    unexpected_error_Dialog.StartCoroutine(unexpected_error_Dialog.delay(retryDuration, retryAction));
                },
                close: false
            );
            return unexpected_error_Dialog;
        }

        /// <summary>
        /// メンテナンス中ダイアログのを作る
        /// </summary>
        /// <returns>メンテナンス中ダイアログ</returns>
        public static Dialog メンテナンス中ダイアログ作成()
        {
            // A non-empty mmsg from the settings replaces the localized default text; pabase is
            // read here without a null check, so it must be set before this is called.
            var message = Messages.GetMessage("メンテナンス中/文言");
            if (!string.IsNullOrEmpty(DataInterface.setting.pabase.mmsg))
            {
                message = DataInterface.setting.pabase.mmsg;
            }

            Action<Dialog> dialogInitializer = (dialog) =>
            {
                dialog
                    .setupNeme("メンテナンス中")
                    .setupTitle(title: Messages.GetMessage("通信エラー"))
                    .setupContent((Action<TextView>)(content =>
                    {
                        content.setText(message);
                        // The subscription to the fetch stream is tied to the text view with
                        // AddTo, so it is disposed when that GameObject is destroyed.
                        content.gameObject.AddComponent<MentenanceMessageFetch>().messageFetch
                            .Subscribe((msg) =>
                            {
                                // An empty fetched message closes the dialog only when the shown
                                // text differs from the default: if a custom message is showing
                                // and an empty one arrives, the dialog closes, while if the
                                // default text is showing, it stays open. A non-empty message
                                // replaces the text.
                                if (string.IsNullOrEmpty(msg))
                                {
                                    if (content.text != Messages.GetMessage("メンテナンス中/文言"))
                                    {
                                        dialog.requestForClose();
                                    }
                                }
                                else
                                {
                                    content.setText(msg);
                                }
                            })
                            .AddTo(content);
                    }), content: TextView.prefabPath, remainBeforeContent: true)
                    .setupContent((Action<LoadingAnimation>)((content) =>
                    {
                    }), content: LoadingAnimation.prefabPath, remainBeforeContent: true)
                ;
            };
            return Dialog.create(dialogInitializer);
        }
	}

    public class 同意ボタン付きダイアログファクトリ : DialogFactory
    {
        public static Dialog ダイアログ作成(string name, string title, string message, Action onAgree,  Action onDisagree, Action<TextView> detailIntilizer = null)
        {
            Action<Dialog> dialogInitializer = (dialog) =>
            {
                // The close action goes in front, so agreeing or disagreeing closes the dialog
                // before the caller's callback runs; the parameters are reassigned inside the
                // initializer, so ボタンセット receives the combined actions.
                onAgree = ダイアログ閉じるアクション(dialog) + onAgree;
                onDisagree = ダイアログ閉じるアクション(dialog) + onDisagree;

                dialog
                    .setupNeme(name)
                    .setupTitle(title)
                    .setupContent((Action<TextView>)((content) =>
                    {
                        content.setText(message);
                        // detailIntilizer is optional and runs after the message is set, so it can
                        // change or extend the text view.
                        if (detailIntilizer != null)
                        {
                            detailIntilizer(content);
                        }
                    }), content: TextView.prefabPath, remainBeforeContent: true)
                    .setupButtons(ボタンセット(onAgree, onDisagree))
                ;
            };
            return Dialog.create(dialogInitializer);
        }

        /// <summary>
        /// Returns the agree button first and the disagree button second, with the 決定 and キャンセル
        /// sound types respectively.
        /// </summary>
        public static System.Collections.Generic.List<app.ui.parts.button.Button.SetupData> ボタンセット(Action onYes, Action onNo)
        {
            return new System.Collections.Generic.List<app.ui.parts.button.Button.SetupData>()
            {
                new app.ui.parts.button.Button.SetupData()
                {
                    _name = "同意する",
                    _text = Messages.GetMessage("同意する"),
                    _soundType = app.SoundResourcesList.Type.決定,
                    _onTap = onYes,
                },
                new app.ui.parts.button.Button.SetupData()
                {
                    _name = "同意しない",
                    _text = Messages.GetMessage("同意しない"),
                    _soundType = app.SoundResourcesList.Type.キャンセル,
                    _onTap = onNo,
                },
            };
        }

    }

    public class 戻るボタン付きダイアログファクトリ : DialogFactory
    {
        public static Dialog ダイアログ作成(string name, string title, Action<Dialog> dialogInitializer, Action onOk)
        {
            return Dialog.create(dialog =>
            {
                dialog
                .setupNeme(name)
                .setupTitle(title);
                // The optional initializer runs after the name and title and before the button
                // setup, so any content it adds is set up ahead of the back button.
                if (dialogInitializer != null)
                {
                    dialogInitializer(dialog);
                }
                // Tapping back always closes the dialog before onOk runs; there is no option to
                // keep it open.
                dialog.setupButtons(ボタンセット(onBack: ダイアログ閉じるアクション(dialog) + onOk));
            });
        }

        public static System.Collections.Generic.List<app.ui.parts.button.Button.SetupData> ボタンセット(Action onBack)
        {
            return new System.Collections.Generic.List<app.ui.parts.button.Button.SetupData>()
            {
                new app.ui.parts.button.Button.SetupData()
                {
                    _name = "戻る",
                    _text = Messages.GetMessage("戻る"),
                    _soundType = app.SoundResourcesList.Type.戻る,
                    _onTap = onBack,
                },
            };
        }
    }

    public class OKボタン付きダイアログファクトリ : DialogFactory
    {
        public static Dialog ダイアログ作成(string name, string title, Action<Dialog> dialogInitializer, Action onOk)
        {
            return Dialog.create(dialog =>
               {
                   dialog
                   .setupNeme(name)
                   .setupTitle(title);
                   if (dialogInitializer != null)
                   {
                       dialogInitializer(dialog);
                   }
                   dialog.setupButtons(ボタンセット( onOk: ダイアログ閉じるアクション(dialog) + onOk));
               });
        }

        public static Dialog メッセージダイアログ作成(string name, string title, string message, Action onOk, Action<TextView> initializer = null , bool close = true)
        {
            return Dialog.create(dialog =>
            {
                // When close is false, tapping OK only calls onOk, and the caller must close the
                // dialog itself, as the communication-error dialogs do after their delay.
                if (close)
                {
                    onOk = ダイアログ閉じるアクション(dialog) + onOk;
                }

                dialog
                    .setupNeme(name)
                    .setupTitle(title)
                    .setupContent((Action<TextView>)(content =>
                    {
                        content.setText(message);
                        if (initializer != null)
                        {
                            initializer(content);
                        }
                    }), content: TextView.prefabPath, remainBeforeContent: true)
                    .setupButtons(ボタンセット(onOk))

                ;
            });
        }

        public static System.Collections.Generic.List<app.ui.parts.button.Button.SetupData> ボタンセット(Action onOk)
        {
            return new System.Collections.Generic.List<app.ui.parts.button.Button.SetupData>()
            {
                new app.ui.parts.button.Button.SetupData()
                {
                    _name = "OK",
                    _text = Messages.GetMessage("OK"),
                    _soundType = app.SoundResourcesList.Type.決定,
                    _onTap = onOk,
                },
            };
        }
    }

    public class YesNoボタン付きダイアログファクトリ : DialogFactory
    {
        public static Dialog メッセージダイアログ作成(string name, string title, string message, Action onYes, Action onNo, bool close = true)
        {
            return Dialog.create(dialog =>
            {
                // With close true, both buttons close the dialog before their callbacks; with
                // close false, neither does.
                if (close)
                {
                    onYes = ダイアログ閉じるアクション(dialog) + onYes;
                    onNo = ダイアログ閉じるアクション(dialog) + onNo;
                }
                dialog
                .setupNeme(name)
                .setupTitle(title)
                .setupContent((Action<TextView>)((content) =>
                {
                    content.setText(message);
                }), content: TextView.prefabPath, remainBeforeContent: true)
                .setupButtons(ボタンセット(onYes, onNo))
            ;
            });
        }

        /// <summary>
        /// Loads the prefab at prefabPathe and passes its TContent component to contentInitializer;
        /// unlike the other builders, it passes remainBeforeContent as false.
        /// </summary>
        public static Dialog ダイアログ作成<TContent>(string prefabPathe, string name, string title, Action<TContent> contentInitializer, Action onYes, Action onNo, bool close = true) where TContent : UnityEngine.Component
        {
            return Dialog.create(dialog =>
            {
                if (close)
                {
                    onYes = ダイアログ閉じるアクション(dialog) + onYes;
                    onNo = ダイアログ閉じるアクション(dialog) + onNo;
                }
                dialog
                .setupNeme(name)
                .setupTitle(title)
                .setupContent<TContent>(content =>
                {
                    // contentInitializer must not be null, because it is invoked right after these
                    // asserts.
                    Debug.Assert(content != null);
                    Debug.Assert(contentInitializer != null);
                    contentInitializer(content);

                }, content: prefabPathe, remainBeforeContent: false)
                .setupButtons(ボタンセット(onYes, onNo))
            ;
            });
        }


        /// <summary>
        /// Yes comes first with the 決定 sound and No second with キャンセル; the tap actions are used
        /// exactly as passed.
        /// </summary>
        public static System.Collections.Generic.List<app.ui.parts.button.Button.SetupData> ボタンセット(Action onYes, Action onNo)
        {
            return new System.Collections.Generic.List<app.ui.parts.button.Button.SetupData>()
            {
                new app.ui.parts.button.Button.SetupData()
                {
                    _name = "Yes",
                    _text = Messages.GetMessage("はい"),
                    _soundType = app.SoundResourcesList.Type.決定,
                    _onTap = onYes,
                },
                new app.ui.parts.button.Button.SetupData()
                {
                    _name = "No",
                    _text = Messages.GetMessage("いいえ"),
                    _soundType = app.SoundResourcesList.Type.キャンセル,
                    _onTap = onNo,
                },
            };
        }

    }

    public class ボタン無しダイアログファクトリ : DialogFactory
    {
        /// <summary>
        /// No buttons are set, so the dialog closes only when other code calls requestForClose on
        /// it.
        /// </summary>
        public static Dialog ボタン無しダイアログ作成(string name, string title, string message)
        {
            return Dialog.create(dialog =>
            {
                dialog
                .setupNeme(name)
                .setupTitle(title)
                .setupContent((Action<TextView>)((content) =>
                {
                    content.setText(message);
                }), content: TextView.prefabPath, remainBeforeContent: true)

            ;
            });
        }
    }


    /// <summary>
    /// Wraps a menu part that a subclass supplies through _menu; most members forward to it, so
    /// _menu must be set before any of them is used.
    /// </summary>
    public class Menu : briteren.framework.util.CoroutineBehaviour
    {
        protected app.ui.parts.menu.Menu _menu;
        protected briteren.framework.input.BlockingPanel _blockingPanel;

        public class OpenEvent : UnityEngine.Events.UnityEvent { }
        public OpenEvent openEnvent = new OpenEvent();
        public class CloseStartEvent : UnityEngine.Events.UnityEvent { }
        public CloseStartEvent closeStartEvent = new CloseStartEvent();
        public class CloseEvent : UnityEngine.Events.UnityEvent { }
        public CloseEvent closeEvent = new CloseEvent();

        public briteren.framework.input.BlockingPanel inputBlocking
        {
            get
            {
                // The blocking panel is created on the menu part's GameObject on first access and
                // reused afterwards.
                if (_blockingPanel == null)
                {
                    _blockingPanel =  briteren.framework.input.BlockingPanel.create(_menu.gameObject);
                }
                return _blockingPanel;

            }
        }

        public void setupBackButton()
        {
            Debug.Assert(_menu != null);
            // The back button's action destroys this behaviour's whole GameObject.
            _menu.setupBackButton(() =>
            {
                UnityEngine.Object.Destroy(gameObject);
            });
        }

        public void destroy()
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        virtual protected void onReflesh()
        {

        }

        public void back()
        {
            _menu.back();
        }

        public bool isBackButtonEnable { get { return _menu.isBackButtonEnable; } }

        public void setupInitialPosition()
        {
            _menu.setupInitialPosition();
        }

        public virtual System.Collections.IEnumerator open()
        {
            // openEnvent fires only after the menu part reports its open request as complete.
            yield return WaitComplete(_menu.requestOpen());
            openEnvent.Invoke();
            yield return null;
        }

        public virtual System.Collections.IEnumerator close()
        {
            // closeStartEvent fires before the close request, and closeEvent fires after that
            // request completes; the GameObject is then deactivated rather than destroyed.
            closeStartEvent.Invoke();

            yield return WaitComplete(_menu.requestClose());

            closeEvent.Invoke();
            gameObject.SetActive(false);

            yield return null;
        }

    }

    public abstract class MenuFactory
    {
        /// <summary>
        /// Subclasses create the menu part under the given parent and return it.
        /// </summary>
        public abstract parts.menu.Menu build(UnityEngine.GameObject parent);
    }
}
