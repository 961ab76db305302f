/*
 * Base for main-game menus, running open, close and refresh through a lazily created MenuLayout.
 * Open fires openEnvent after the layout opens. Close fires closeStartEvent before the layout
 * closes and closeEvent after it. Refresh closes the content, calls onReflesh and then reopens the
 * content.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using briteren.framework.util;
using briteren.framework.request;
using briteren.framework.input;
using System;
using app.ui.dialog;
using app.scene.maingame;

namespace app.scene.maingame.menu
{
	public class Menu : Scene.Object
	{
		protected MenuLayout _layout;
		protected BlockingPanel _blockingPanel;

		public static T create<T>(GameObject parent,string name) where T:Menu{
			return parent.createFullRegion(name).AddComponent<T>();
		}

		/// <summary>
		/// Created on first access. Members that read _layout directly need this property to have
		/// run first.
		/// </summary>
		protected MenuLayout layout {
			get { 
				if (_layout == null) {
					_layout = MenuLayout.create (gameObject);
				}
				return _layout;
			}
		}

		public BlockingPanel inputBlocking{
			get { 
				// The panel is built on _layout's GameObject, so the layout must already exist.
				if (_blockingPanel == null) {
					_blockingPanel = BlockingPanel.create (_layout.gameObject);
				}
				return _blockingPanel;
			}
		}

		/// <summary>
		/// Busy while the input-blocking panel is enabled; subclasses can override this.
		/// </summary>
		public virtual bool isBusy{ get { return inputBlocking.enable; } }
		public class OpenEvent : UnityEngine.Events.UnityEvent{

		}
		public class CloseStartEvent : UnityEngine.Events.UnityEvent{
			
		}
		public class CloseEvent : UnityEngine.Events.UnityEvent{
			
		}
		public OpenEvent openEnvent = new OpenEvent();
		public CloseStartEvent closeStartEvent = new CloseStartEvent();
		public CloseEvent closeEvent = new CloseEvent();

		public void setupBackButton(){
			Debug.Assert (_layout != null);
			// The back button hands navigation to the scene's menu manager.
			_layout.setupBackButton (() => {
				scene.menuManager.requestBackMenu ();
			});
		}

		public void destroy(){
			Destroy(this.gameObject);
		}

		public virtual void onReflesh(){
		}

		public void back(){
			_layout.back ();
		}

		public bool isBackButtonEnable {
			get {
				return _layout.isBackButtonEnable;
			}
		}


		public void setupInitialPosition(){
			_layout.setupInitialPosition();
		}

		public WaitForComplete requestReflesh(){
			// Runs reflesh as a coroutine inside a WaitForComplete component so that callers can
			// wait on it.
			return gameObject.AddComponent<WaitForComplete> ().setup(reflesh());
		}

		IEnumerator reflesh(){
			yield return wait (_layout.requestCloseContent(null));
			onReflesh ();
			yield return wait (_layout.requestOpenContent());
		}
		public virtual IEnumerator open(){
			onStartOpen ();
			yield return wait (_layout.requestOpen ());
			openEnvent.Invoke ();
			onEndOpen ();
			yield return null;
		}
		public virtual IEnumerator close(){
			onStartClose ();
			closeStartEvent.Invoke ();
			yield return wait (_layout.requestClose(null));
			closeEvent.Invoke ();
			onEndClose ();
			yield return null;
		}

		public virtual void onStartOpen(){}
		public virtual void onEndOpen(){}
		public virtual void onStartClose(){}
		public virtual void onEndClose(){}
	}
}
