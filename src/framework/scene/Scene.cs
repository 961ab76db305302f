/*
 * Scene exposes the coroutine hooks Ready, OnOpen and OnClose for subclasses to override; OnClose
 * destroys the scene's GameObject. It also has helpers that reset shared managers and request
 * scene fades. Scene<TSceneSettings> lazily creates its settings component, and Empty and Quit add
 * no members.
 */
using System.Collections;
using briteren.framework.request;
using briteren.framework.util;
using UnityEngine;

namespace briteren.framework.scene{

	public class Scene : CoroutineBehaviour, IScene {

		/// <summary>
		/// As an iterator method, nothing is reset until the coroutine is actually run.
		/// </summary>
		protected IEnumerator clean(){
			Managers.flowManager.clean ();
			Managers.httpManager.clean ();
			App.apiManager.clean ();
			Managers.overlayManager.dialogManager.clean ();
			yield return null;
		}

		public virtual IEnumerator Ready(){
			yield return null;
		}

		public virtual IEnumerator OnOpen(){
			yield return null;
		}

		public virtual IEnumerator OnClose(){
			Destroy (gameObject);
			yield return null;
		}

		protected RequestComponent fadeIn(){
			// The fade-in duration is fixed at 0.5 seconds.
			return Managers.sceneManager.requestSceneFadeIn (0.5f);
		}

		protected RequestComponent fadeOut( Color color , float duration ){
			return Managers.sceneManager.requestSceneFadeOut (color, duration);
		}
	}

	public class Scene<TSceneSettings> : Scene where TSceneSettings : SceneSettings {
		private TSceneSettings _sceneSetting;

		/// <summary>
		/// Reading the property here only triggers its lazy creation, so the settings exist from
		/// Awake on.
		/// </summary>
		public void Awake(){
			//シーンセッティングを生成しておく
			TSceneSettings setting = sceneSetting;
		}

		public TSceneSettings sceneSetting{
			get{
				if (_sceneSetting == null) {
					_sceneSetting = SceneSettings.InstanciateSceneSetting<TSceneSettings> (this);
					Debug.Assert (_sceneSetting != null);
				}
				return _sceneSetting;
			}
		}
	}

	public class Empty : Scene {
	}

	public class Quit : Empty {
	}

}
