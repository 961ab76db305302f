/*
 * Base dialog that scales in and out with a 0.15 s tween and runs opening and closing as request
 * components. requestForOpen and requestForClose first destroy any running RequestForDialog, then
 * attach an Open or Close component whose setup starts the coroutine. That component destroys
 * itself when the coroutine ends. As a result, isExecutingRequest and isBusy are true only while
 * such a component is attached. The back key runs _backKeyAction with a cancel sound. Subclasses
 * fill _frame, set back key actions, and override the open/close hooks.
 */
using UnityEngine;
using System;
using briteren.util;
using briteren.asset;
using briteren.framework;
using briteren.framework.overlay;
using briteren.framework.overlay.dialog;
using briteren.framework.request;
using briteren.data;
using briteren.device;
using briteren.sound;
using uTools;
using app.ui.dialog.parts;
using app.ui.parts.textView;
using app.ui.parts.button;


namespace app.ui.dialog {
	public class Dialog : briteren.framework.overlay.dialog.Dialog 
	{
		protected Frame _frame;
		public Frame frame { get { return _frame; } }

		protected Action _backKeyAction;
		protected Action _onEndOpenAction;

		public static T create<T>() where T : Dialog 
			=> Managers.overlayManager.dialogManager.createDialog<T>();
	
		void Awake() 
		{
			// Starts at scale zero, so the dialog stays invisible until the open tween scales it
			// from 0 to 1.
			transform.localScale = Vector3.zero;
		}

		public Dialog setupBackKeyAction(Action action)
		{
			this._backKeyAction = action;
			return this;
		}

		public Dialog addBackKeyAction(Action action)
		{
			// Delegate += appends; when no action is set yet, the result is just the new action.
			this._backKeyAction += action;
			return this;
		}


		protected Dialog setupDefaultBackKeyAction()
		{
			// Replaces any earlier back key action. Subclasses call this first and then
			// addBackKeyAction, so the back key closes the dialog and then runs their callback.
			_backKeyAction = () =>
			{

				Debug.Log("ダイアログクローズリクエスト");
				requestForClose(true);
			};

			return this;
		}


		public override bool isBusy
		{
			get { return isExecutingRequest; }
		}


		public override void onBackKey()
		{
			// Without an action the back key does nothing apart from logging.
			if (_backKeyAction != null)
			{
				Debug.Log("バックキー処理: 実行");
				Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.キャンセル);
				_backKeyAction();
			}
			else
				Debug.Log("バックキー処理: 無し");
		}

		public bool isOpenDialogExist()
		{
			try
			{
				// Looks at the previous sibling under the same parent. Any exception, such as
				// index -1 when this is the first child, yields false.
				int index = this.transform.GetSiblingIndex() - 1;
				if (this.transform.parent.GetChild(index).gameObject.activeSelf) return true;
			}
			catch { }
			return false;

		}

		public bool isExecutingRequest { get { return GetComponent<RequestForDialog>() != null; } }
		void requestCancel<TRequest>() where TRequest : UnityEngine.Component {
			// Destroys every component of the given type; both Open and Close derive from
			// RequestForDialog.
			foreach (var comp in gameObject.GetComponents<TRequest>()) Destroy(comp);
		}
		

		public override RequestComponent requestForOpen(float delay = 0)
		{
			if (isExecutingRequest) 
			{
				Debug.Log("Request is Cancel and New Request override");
				requestCancel<RequestForDialog>();
			}
			// A new request cancels the running one, so a close can interrupt an open tween and
			// the reverse.
			return gameObject.AddComponent<Open>().setup(() => open(delay));
		}

		public override briteren.framework.request.RequestComponent requestForClose(bool destroyOnClose = true)
		{
			if (isExecutingRequest)
			{
				Debug.Log("Request is Cancel and New Request override");
				requestCancel<RequestForDialog>();
			}

			var request = gameObject.AddComponent<Close>().setup(() => close(destroyOnClose));

			//UIロック命令
			inputBlocking.locks.get(request);

			return request;
		}
	
		System.Collections.IEnumerator open(float delay)
		{
			if (delay > 0) yield return wait(delay);
			onStartOpen();
			yield return wait(tweenController.TweenScale(0f, 1f, 0.15f, EaseType.easeInQuad, LoopStyle.Once));
			onEndOpen();
		}

		System.Collections.IEnumerator close(bool destroyOnClose)
		{
			onStartClose();
			yield return wait(tweenController.TweenScale(1f, 0f, 0.15f, EaseType.easeInQuad, LoopStyle.Once));
			onEndClose();

			// The dialog is deactivated before the optional destroy, so it disappears even when
			// kept.
			this.gameObject.SetActive(false);
			if (destroyOnClose) GameObject.Destroy(this.gameObject);
		}

		protected virtual void onStartOpen() { }
		protected virtual void onEndOpen() {
			if (_onEndOpenAction != null) _onEndOpenAction();
		}
		protected virtual void onStartClose() { }
		protected virtual void onEndClose() { }
		

		/// <summary>
		/// Returns a new closure on each call. Subclasses prepend it with delegate +, so a tap
		/// first requests the close and then runs the caller's action.
		/// </summary>
		public Action ダイアログ閉じるアクション(){
			return () =>
			{
				requestForClose(true);
			};
		}
	}
	

	public class RequestForDialog : RequestComponent
	{
		protected System.Collections.IEnumerator waitFor(System.Collections.IEnumerator a) {
			// Waits for the wrapped coroutine and then removes this component, which clears
			// isExecutingRequest.
			yield return StartCoroutine(a);
			GameObject.Destroy(this);
		}
	}

	/// <summary>
	/// setup starts the coroutine at once and returns the component so it can be passed on as the
	/// request.
	/// </summary>
	public class Open : RequestForDialog { public Open setup(Func<System.Collections.IEnumerator> function) { StartCoroutine(waitFor(function())); return this; } }
	public class Close : RequestForDialog { public Close setup(Func<System.Collections.IEnumerator> function) { StartCoroutine(waitFor(function())); return this; } }
}
