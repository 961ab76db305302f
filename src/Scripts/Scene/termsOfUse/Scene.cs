/*
 * Runs the terms-of-use consent scene. After a one-frame setup, a fade-in and the base JSON
 * download, it opens a chain of dialogs to be accepted in order. Accepting the terms opens the
 * privacy policy dialog, and accepting that opens a final yes/no check. Yes there stores the
 * consent flag and moves to the title scene. Declining either policy shows a notice whose OK
 * reopens that same policy dialog, and no at the final check restarts from the terms. Each agree
 * or decline handler creates the next dialog before closing the current one.
 */
using app.ui;
using app.ui.parts.dialog;
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using briteren.framework.Managers;

namespace app.scene.termsOfUse
{
    /// <summary>
    /// 利用規約シーン
    /// </summary>
    public class Scene : briteren.framework.scene.Scene
    {
        /// <summary>
        /// プレハブディレクトリ名.
        /// </summary>
        static public string ScenePrefabDirectory { get { return briteren.framework.Define.Prefab.SCENE + "TermsOfUse/"; } }

        /// <summary>
        /// 本クラスをシーンマネージャーへ登録
        /// </summary>
        static public void Register()
        {
            briteren.framework.scene.SceneManager.Register<Scene>(ScenePrefabDirectory);
        }

        private IEnumerator Start()
        {
            Debug.Log("利用規約画面");

            // setup does no work yet; it just yields a single frame.
            yield return this.setup();

            yield return this.WaitComplete(
                Managers.sceneManager.requestSceneFadeIn(0.5f)
            );

            // The consent dialog is created only after this download has completed.
            yield return this.WaitComplete(
                app.flow.DownloadBaseJson.create().start()
            );
            
            利用規約同意ダイアログ作成();

        }

        /// <summary>
        /// セットアップ(DL含む)
        /// </summary>
        /// <returns></returns>
        private IEnumerator setup()
        {
            yield return null;
        }

        /// <summary>
        /// 利用規約を開く
        /// </summary>
        private void 利用規約表示()
        {
            // Every setting entry whose name contains the keyword is opened, so several matches
            // open several URLs and no match opens nothing.
            foreach (var item in app.data.DataInterface.setting.prpad.other)
            {
                if (item.name.Contains("利用規約"))
                {
                    Framework.OpenURL(item.action, true);
                }
            }
        }        

        /// <summary>
        /// プライバシーポリシーを開く
        /// </summary>
        private void プライバシーポリシー表示()
        {
            // Same lookup as the terms link, matching on the privacy policy keyword instead.
            foreach (var item in app.data.DataInterface.setting.prpad.other)
            {
                if (item.name.Contains("プライバシーポリシー"))
                {
                    Framework.OpenURL(item.action, true);
                }
            }
        }

        /// <summary>
        /// 利用規約同意ダイアログ.
        /// </summary>
        private Dialog 利用規約同意ダイアログ作成()
        {
            var title = Messages.GetMessage("利用規約");
            var message = Messages.GetMessage("利用規約/テキスト") + "\n";

            // The text content gets a link button that opens the terms; its click subscription is
            // tied to the scene object, not to the dialog.
            return Dialog.create(dialog =>
            {
                dialog
                    .setupNeme("利用規約同意ダイアログ")
                    .setupTitle(title)
                    .setupContent<ui.parts.textView.TextView>(
                        content =>
                        {
                            content.setText(message, true);
                            var btn = TermsOfUseButton.create(content.gameObject);
                            btn.gameObject.SetActive(true);
                            btn.button
                                .OnClickAsObservable()
                                .Where(_ => Input.touchCount == 1)
                                .Subscribe(_ =>
                                {
                                    this.利用規約表示();
                                })
                                .AddTo(this.gameObject);
                        },
                        app.ui.parts.textView.TextView.prefabPath
                    )
                    .setupButtons(同意ボタン付きダイアログファクトリ.ボタンセット(() =>
                        {
                            // Agree: the privacy policy dialog is created first, then this dialog
                            // asks to close.
                            this.プライバシーポリシー同意ダイアログ作成();
                            dialog.requestForClose();
                        },
                        () =>
                        {
                            // Decline: the notice created here reopens this terms dialog from its
                            // OK button.
                            this.利用規約同意必要ダイアログ作成();
                            dialog.requestForClose();
                        }
                    ));
            });
        }

        /// <summary>
        /// 利用規約必要ダイアログ.
        /// </summary>
        private Dialog 利用規約同意必要ダイアログ作成()
        {
            var message = Messages.GetMessage("利用規約/同意が必要");

            // The OK callback rebuilds the terms dialog, so declining loops back to the terms
            // until the player agrees.
            return OKボタン付きダイアログファクトリ.メッセージダイアログ作成(
                "利用規約同意必要ダイアログ",
                null,
                message,
                () =>
                {
                    this.利用規約同意ダイアログ作成();
                },
                null,
                true
            );
        }


        /// <summary>
        /// プライバシーポリシー同意ダイアログ.
        /// </summary>
        private Dialog プライバシーポリシー同意ダイアログ作成()
        {
            var title = Messages.GetMessage("プライバシー・ポリシー");
            var message = Messages.GetMessage("プライバシー・ポリシー同意/文言") + "\n";

            // Built like the terms dialog but with the privacy link button; agree leads to the
            // final check and decline to its own notice.
            return Dialog.create(dialog =>
            {
                dialog
                    .setupNeme("プライバシー・ポリシー同意")
                    .setupTitle(title)
                    .setupContent<ui.parts.textView.TextView>(
                        content =>
                        {
                            content.setText(message, true);
                            var btn = PrivacyPolicyButton.create(content.gameObject);
                            btn.gameObject.SetActive(true);
                            btn.button
                                .OnClickAsObservable()
                                .Where(_ => Input.touchCount == 1)
                                .Subscribe(_ =>
                                {
                                    this.プライバシーポリシー表示();
                                })
                                .AddTo(this.gameObject);
                        },
                        app.ui.parts.textView.TextView.prefabPath
                    )
                    .setupButtons(同意ボタン付きダイアログファクトリ.ボタンセット(() =>
                        {
                            this.最終確認ダイアログ作成();
                            dialog.requestForClose();
                        },
                        () =>
                        {
                            this.プライバシーポリシー同意必要ダイアログ作成();
                            dialog.requestForClose();
                        }
                    ));
            });
        }

        /// <summary>
        /// プライバシーポリシー同意必要ダイアログ.
        /// </summary>
        private Dialog プライバシーポリシー同意必要ダイアログ作成()
        {
            var message = Messages.GetMessage("プライバシー・ポリシー/同意が必要");

            // OK reopens the privacy dialog rather than the terms dialog, so consent already given
            // to the terms is not asked again here.
            return OKボタン付きダイアログファクトリ.メッセージダイアログ作成(
                "プライバシー・ポリシー同意必要",
                null,
                message,
                () =>
                {
                    this.プライバシーポリシー同意ダイアログ作成();
                },
                null,
                true
            );
        }

        /// <summary>
        /// Final step: yes stores the consent flag before the title scene change is requested, and
        /// no reopens the terms dialog, so both consents must be given again.
        /// </summary>
        private Dialog 最終確認ダイアログ作成()
        {
            return app.ui.YesNoボタン付きダイアログファクトリ.メッセージダイアログ作成(
                "各同意最終確認",
                null,
                Messages.GetMessage("各同意最終確認/文言"),
                () =>
                {
                    app.data.DataInterface.flags.アプリ利用規約同意フラグ = true;
                    briteren.framework.scene.SceneManager.instance.requestSceneChange<title.Scene>(Color.black, 0.5f);
                },
                () =>
                {
                    利用規約同意ダイアログ作成();
                },
                true
            );
        }
    }
}
