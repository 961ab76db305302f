/*
 * Concrete dialog variants built on Dialog. Each setup calls Frame.create on the dialog's
 * GameObject with a callback that sets name (setupNeme), title, content and buttons. Each
 * subclass's ボタンセット override supplies the button list with names, message keys and sounds. When
 * closing is enabled, ダイアログ閉じるアクション is joined in front of the caller's callback with delegate +,
 * so a tap requests the close and then runs the callback. Dialogs with a negative or return button
 * also set the back key to close and run that same callback. 通信中ダイアログ polls the HTTP manager and
 * closes itself.
 */
using UnityEngine;
using System;
using System.Collections;
using app.ui.parts.textView;
using app.ui.legacy;
using briteren.web;
using briteren.data;
using briteren.util;

using app.ui.parts;
using app.ui.parts.button;
using app.ui.dialog.parts;
using briteren.framework;
using briteren.framework.request;
using app.data;

namespace app.ui.dialog
{
	using _Dialog = Dialog;

	// =========================================================
	// =========================================================
	public class テンプレートダイアログ : _Dialog
	{
		// 引数名 name / message / setupContentAction の版
		public テンプレートダイアログ setup(string name, string message, Action<Frame> setupContentAction)
		{
			// This builds a frame with no buttons. The content callback is optional and runs after
			// name and title are set.
			_frame = Frame.create(this.gameObject, frame =>
			{
				frame
					.setupNeme(name)
					.setupTitle(message);

				if (setupContentAction != null) setupContentAction(frame);
			});
			return this;
		}
	}

	// =========================================================
	// =========================================================
	public class ボタン無しダイアログ : テンプレートダイアログ
	{
		public static ボタン無しダイアログ create() => Dialog.create<ボタン無しダイアログ>();

		public ボタン無しダイアログ setup(string name, string title, string message)
		{
			_frame = createFrame(name, title, message);
			return this;
		}

		public ボタン無しダイアログ setup(string name, string title, Action<Frame> contentSetup)
		{
			_frame = createFrame(name, title, contentSetup);
			return this;
		}

		private Frame createFrame(string name, string title, string message)
		{
			return Frame.create(this.gameObject, frame =>
			{
				frame
					.setupNeme(name)
					.setupTitle(title)
					.setupContent((anchor)=> {
						// The message is shown as a single TextView created under the content
						// anchor.
						var text = TextView.create (anchor);
						text.setText (message);

						return text;

					})
				;
			});
		}

		private Frame createFrame(string name, string title, Action<Frame> contentSetup)
		{
			return Frame.create(this.gameObject, frame =>
			{
				frame
					.setupNeme(name)
					.setupTitle(title);
				
				contentSetup (frame);
			});
		}
	}

	// =========================================================
	// =========================================================
	public abstract class ボタン1付きダイアログ : テンプレートダイアログ
	{
		/// <summary>
		/// Each subclass returns its single button; onSelect is already combined with the close
		/// action by the callers here.
		/// </summary>
		protected abstract System.Collections.Generic.List<Button.SetupData> ボタンセット(Action onSelect);

		// 引数名 title / message / contents / onOK / onSetupContent / backKeyShortcutEnable の版
		public ボタン1付きダイアログ setup(string title, string message, Action<Frame> onSetupContent, Action onOK, bool backKeyShortcutEnable = false)
		{
			_frame = Frame.create(this.gameObject, frame =>
			{
				frame
					.setupNeme(title)
					.setupTitle(message);

				if (onSetupContent != null) onSetupContent(frame);

				// If onOK is null, delegate + leaves just the close action, so the button still
				// closes the dialog.
				frame.setupButtons(ボタンセット(ダイアログ閉じるアクション() + onOK));
			});

			// バックキーでボタンを押したのと同じ動作
			if (backKeyShortcutEnable)
			{
				// With the shortcut enabled, the back key closes the dialog and runs onOK, the
				// same as tapping the button.
				setupDefaultBackKeyAction();
				addBackKeyAction(onOK);
			}
			return this;
		}

		/// <summary>
		/// Wraps contents in a TextView and hands it to onSetupContent, if given, before returning
		/// it as the content.
		/// </summary>
		public ボタン1付きダイアログ setup(string title, string message, string contents, Action onOK, Action<TextView> onSetupContent, bool backKeyShortcutEnable)
		{
			return setup(title, message, frame =>
			{
				frame.setupContent((anchor) => {
					var text = TextView.create (anchor);
					text.setText (contents);

					if (onSetupContent != null)
						onSetupContent (text);
					return text;
				});
			}, onOK, backKeyShortcutEnable);
		}

		// 引数名 name / message / caption / setupContentAction / onClickOKButton の版
		public ボタン1付きダイアログ setup(string name, string message, string caption, Action onClickOKButton)
		{
			// caption becomes the text contents, and the back key shortcut is off.
			return setup(name, message, caption, onClickOKButton, null, false);
		}

		public ボタン1付きダイアログ setup(string name, string message, Action<Frame> setupContentAction, Action onClickOKButton)
		{
			return setup(name, message, setupContentAction, onClickOKButton, false);
		}

		// 引数名 DialogTitle / initialize / onOKButtonSelected の版
		public ボタン1付きダイアログ setup(string DialogTitle, Action<Frame> initialize, Action onOKButtonSelected)
		{
			// Passes null as the title text and leaves the back key shortcut off.
			return setup(DialogTitle, null, initialize, onOKButtonSelected, false);
		}
	}

	// =========================================================
	// =========================================================
	public abstract class ボタン2付きダイアログ : テンプレートダイアログ
	{
		protected abstract System.Collections.Generic.List<Button.SetupData> ボタンセット(Action onSelectLeft, Action onSelectRight);
	}

	// =========================================================
	// =========================================================
	public class OKボタン付きダイアログ : ボタン1付きダイアログ
	{
		public static OKボタン付きダイアログ create() => Dialog.create<OKボタン付きダイアログ>();

		public OKボタン付きダイアログ setup(string name, string title, Action<Frame> setupAction , Action onSelect)
		{
			// Unlike the base setup, this leaves the back key action unset.
			_frame = createFrame(this.gameObject, name, title, setupAction, onSelect);
			return this;
		}

		public OKボタン付きダイアログ setup(string name, string title, string message, Action onSelect, Action<TextView> initializer = null, bool close = true)
		{
			_frame = createFrame(name, title, message, onSelect, initializer, close);
			return this;
		}

        // パラメータ詳細設定用
        public Frame createFrame(GameObject parent, string name, string title, Action<Frame> contentSetupAction, Action onOk)
        {
            return Frame.create(parent, frame =>
            {
                frame
                    .setupNeme(name)
                    .setupTitle(title);

                if (contentSetupAction != null) contentSetupAction(frame);

                    frame.setupButtons(ボタンセット(ダイアログ閉じるアクション() + onOk));
            });
        }

        private Frame createFrame(string name, string title, string message, Action onSelected, Action<TextView> initializer = null, bool close = true)
		{
			return Frame.create(this.gameObject, frame =>
			{
				// With close false, the OK button only runs onSelected and the dialog stays open.
				if (close) onSelected = ダイアログ閉じるアクション() + onSelected;
				frame
					.setupNeme(name)
					.setupTitle(title)
					.setupContent((anchor)=> {
						var text = TextView.create (anchor);
						text.setText (message);

						if (initializer != null)
							initializer (text);
						return text;
					})
					.setupButtons(ボタンセット(onSelected))
				;
			});
		}

		/* ボタンセット */
		protected override System.Collections.Generic.List<Button.SetupData> ボタンセット(Action onOk)
		{
			// A single OK button with the 決定 sound; its label comes from Messages.
			return new System.Collections.Generic.List<Button.SetupData> {
				new Button.SetupData {
					_name = "OK",
					_text = Messages.GetMessage("OK"),
					_soundType = app.sound.SoundResourcesList.Type.決定,
					_onTap = onOk
				},
			};
		}
	}

	// =========================================================
	// =========================================================
	public class 戻るボタン付きダイアログ : ボタン1付きダイアログ
	{
		public static 戻るボタン付きダイアログ create() => Dialog.create<戻るボタン付きダイアログ>();

		public 戻るボタン付きダイアログ setup(string name, string title, Action<Frame> dialogInitializer, Action onBack)
		{
			_frame = createFrame(name, title, dialogInitializer, onBack);
			// The back key closes the dialog and runs onBack, matching the button.
			setupDefaultBackKeyAction();
			addBackKeyAction(onBack);
			return this;
		}

		protected Frame createFrame(string name, string title, Action<Frame> contentSetupAction, Action onSelect)
		{
			return Frame.create(this.gameObject, frame =>
			{
				frame
					.setupNeme(name)
					.setupTitle(title);
				if (contentSetupAction != null) contentSetupAction(frame);
					frame.setupButtons(ボタンセット(ダイアログ閉じるアクション() + onSelect));
			});
		}

		/* ボタンセット */
		protected override System.Collections.Generic.List<Button.SetupData> ボタンセット(Action onSelect)
		{
			return new System.Collections.Generic.List<Button.SetupData> {
				new Button.SetupData {
					_name = "戻る",
					_text = Messages.GetMessage("戻る"),
					_soundType = app.sound.SoundResourcesList.Type.戻る,
					_onTap = onSelect
				},
			};
		}
	}

	// =========================================================
	// =========================================================
	public class YesNoボタン付きダイアログ : ボタン2付きダイアログ
	{
		public static YesNoボタン付きダイアログ create() => Dialog.create<YesNoボタン付きダイアログ>();

		public YesNoボタン付きダイアログ setup(string name, string title, string message, Action onYes, Action onNo , bool close = true)
		{
			_frame = createFrame(name, title, message, onYes, onNo , close);
			setupDefaultBackKeyAction();
			// The back key always closes and runs onNo, even when close is false and the buttons
			// themselves do not close.
			addBackKeyAction(onNo);
			return this;
		}

		protected Frame createFrame(string name, string title, string message, Action onYes, Action onNo, bool close = true)
		{
			return Frame.create(this.gameObject, frame =>
			{
				if (close)
				{
					onYes = ダイアログ閉じるアクション() + onYes;
					onNo = ダイアログ閉じるアクション() + onNo;
				}
				frame
					.setupNeme(name)
					.setupTitle(title)
					.setupContent((anchor)=> {
						var text = TextView.create (anchor);
						text.setText (message);
						return text;
					})
					.setupButtons(ボタンセット(onYes, onNo))
				;
			});
		}

		protected Frame createFrame<TContent>(string name, string title, Func<GameObject, TContent> contentCreateFunc, Action onYes, Action onNo, bool close = true) where TContent : Component
		{
			return Frame.create(this.gameObject, dialog =>
			{
				if (close)
				{
					// Same wiring as the text version, but the content is whatever component
					// contentCreateFunc builds under the anchor.
					onYes = ダイアログ閉じるアクション() + onYes;
					onNo = ダイアログ閉じるアクション() + onNo;
				}
				dialog
					.setupNeme(name)
					.setupTitle(title)
					.setupContent((anchor)=> contentCreateFunc(anchor))
					.setupButtons(ボタンセット(onYes, onNo))
				;
			});
		}

		public YesNoボタン付きダイアログ setup<TContent>(string name, string title, Func<GameObject, TContent> contentCreateFunc, Action onYes, Action onNo, bool close = true) where TContent : Component
		{
			_frame = createFrame(name, title, contentCreateFunc, onYes, onNo, close);
			setupDefaultBackKeyAction();
			addBackKeyAction(onNo);
			return this;
		}

		/* ボタンセット */
		protected override System.Collections.Generic.List<Button.SetupData> ボタンセット(Action onYes, Action onNo)
		{
			// Yes comes first with the 決定 sound, and No second with the キャンセル sound.
			return new System.Collections.Generic.List<Button.SetupData> {
				new Button.SetupData {
					_name = "Yes",
					_text = Messages.GetMessage("はい"),
					_soundType = app.sound.SoundResourcesList.Type.決定,
					_onTap = onYes
				},
				new Button.SetupData {
					_name = "No",
					_text = Messages.GetMessage("いいえ"),
					_soundType = app.sound.SoundResourcesList.Type.キャンセル,
					_onTap = onNo
				},
			};
		}
	}

	public class 同意ボタン付きダイアログ : YesNoボタン付きダイアログ
	{
		public static 同意ボタン付きダイアログ create() => Dialog.create<同意ボタン付きダイアログ>();

		public 同意ボタン付きダイアログ setup(string name, string title, string message, Action onAgree, Action onDisagree)
		{
			// This uses the text createFrame with close left at true, so both buttons close the
			// dialog; the back key runs onDisagree.
			_frame = createFrame(name, title, message, onAgree, onDisagree);
			setupDefaultBackKeyAction();
			addBackKeyAction(onDisagree);
			return this;
		}

		/* ボタンセット */
		protected override System.Collections.Generic.List<Button.SetupData> ボタンセット(Action onYes, Action onNo)
		{
			// Same layout as Yes/No, with agree and disagree labels.
			return new System.Collections.Generic.List<Button.SetupData> {
				new Button.SetupData {
					_name = "同意する",
					_text = Messages.GetMessage("同意する"),
					_soundType = app.sound.SoundResourcesList.Type.決定,
					_onTap = onYes
				},
				new Button.SetupData {
					_name = "同意しない",
					_text = Messages.GetMessage("同意しない"),
					_soundType = app.sound.SoundResourcesList.Type.キャンセル,
					_onTap = onNo
				},
			};
		}
	}

	// =========================================================
	// =========================================================
	public class 通信関連ダイアログ : _Dialog {
		
		protected int getRetryDuration () {
			// リトライする時間を取得。取得できない場合は、default値を返す
			int retryTime = Define.Api.defaultRetryDuration;
			
			// Falls back to Define.Api.defaultRetryDuration unless both pabase and rs are
			// non-null.
			if(DataInterface.setting.pabase != null) 
			{
				if(DataInterface.setting.pabase.rs != null) {
					retryTime = DataInterface.setting.pabase.rs.Value;
				}
			}
			
			return retryTime;
		}
	}

	// =========================================================
	// =========================================================
	public class 通信中ダイアログ : 通信関連ダイアログ
	{
		public static 通信中ダイアログ create() {

			return Dialog.create<通信中ダイアログ>();
		}

		public 通信中ダイアログ setup()
		{
			_frame = Frame.create(this.gameObject, frame =>
			{
				frame
					.setupNeme("通信中ダイアログ")
					.setupTitle(Messages.GetMessage("通信中"))
					.setupContent((anchor)=>{
						return LoadingAnimation.create (anchor);
					})
					.setupContent((anchor)=> {
						var text = TextView.create (anchor);
						text.setText (Messages.GetMessage ("通信中/文言"));

						return text;

					});
			});
			return this;
		}

		void Start()
		{
			// Polling starts as soon as the dialog's Start runs.
			StartCoroutine(ovserve());
		}
		private IEnumerator ovserve()
		{
			while (true)
			{
				// Every 3 s it checks isConnecting and requests a close with destroy once no
				// connection is active.
				yield return wait(3f);
				
				if (Managers.httpManager.isConnecting == false) this.requestForClose(true);
				yield return null;
			}

		}
	}

	// =========================================================
	// =========================================================
	public class 通信エラーダイアログ : OKボタン付きダイアログ
	{
		public static 通信エラーダイアログ create() => Dialog.create<通信エラーダイアログ>();

		public 通信エラーダイアログ setup(System.Exception error, Action onOk)
		{
			// Only ApiError appends the exception text after the two leading line breaks.
			string debugMessage = "\n\n";

			// Exceptionの種類によって表示の切り分けをする
			if(error is app.web.api.ApiError )
			{
				debugMessage += "\n" + error.ToString();
			}

			#pragma warning disable 612
			// Warning 612, use of an obsolete member, is silenced around this call. The message
			// overload runs with initializer null and close true, so OK closes the dialog and then
			// calls onOk.
			setup ("通信エラーダイアログ", 
				Messages.GetMessage("通信エラー"), 
				Messages.GetMessage("通信エラー/文言")
				+ debugMessage, 
				() => { onOk ();},null, true);
			#pragma warning restore 612
			return this;
		}
	}
}
