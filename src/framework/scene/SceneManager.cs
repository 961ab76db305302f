/*
 * Registers scene prefab directories by scene type and runs scene changes behind a fade image.
 * Each request adds a WaitForComplete that destroys itself when its coroutine ends, which gives
 * callers something to wait on. A change fades to opaque, fires the framework's scene-change
 * hooks, closes the current scene, creates the new scene from its registered directory, and awaits
 * Ready and then OnOpen. Fading back in is a separate request.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using briteren.framework.request;
using briteren.framework.resource;
using briteren.framework.util;

namespace briteren.framework.scene{

	public interface IScene {
	}

	//シーンの登録, 遷移, フェード
	public class SceneManager : CoroutineBehaviour {
		/// <summary>
		/// Static, so registrations are shared by every instance. A type must be registered before
		/// it is changed to, or the indexer lookup throws KeyNotFoundException.
		/// </summary>
		static Dictionary<Type, string> _dictionary = new Dictionary<Type, string>();
		static SceneManager _instance;

		Scene _currentScene;
		Image _fade;

		public static SceneManager instance { get { return _instance; } }
		public Scene currentScene { get { return _currentScene; } }

		//TSceneのプレハブディレクトリ登録 (Scene<TSceneSettings>ならシーンセッティングも)
		public static void Register<TScene>( string prefabDirectory ) where TScene : Scene {
			_dictionary [typeof(TScene)] = prefabDirectory;
			// Walks up the base types and, for any Scene<TSettings> ancestor, calls
			// SceneSettings.Register<TSettings> through reflection with the same directory.
			for (var type = typeof(TScene); type != null; type = type.BaseType) {
				if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(Scene<>)) {
					typeof(SceneSettings).GetMethod ("Register").MakeGenericMethod (type.GetGenericArguments ()).Invoke (null, new object[]{ prefabDirectory });
				}
			}
		}

		void Awake(){
			_instance = this;
			// The image starts active and opaque black; requestSceneFadeIn then fades from that
			// color.
			_fade = gameObject.createEmptyGameObject ("Fade").AddComponent<Image> ();
			_fade.color = Color.black;
		}

		public RequestComponent requestSceneChange<TScene>( Color color , float duration ) where TScene : Scene {
			return gameObject.AddComponent<WaitForComplete> ().setup (change<TScene> (color, duration));
		}

		public RequestComponent requestSceneFadeIn( float duration ){
			// Keeps the current RGB and only takes alpha down to 0.
			return gameObject.AddComponent<WaitForComplete> ().setup (fade (_fade.color, 0f, duration));
		}

		public RequestComponent requestSceneFadeOut( Color color , float duration ){
			return gameObject.AddComponent<WaitForComplete> ().setup (fade (color, 1f, duration));
		}

		IEnumerator change<TScene>( Color color , float duration ) where TScene : Scene {
			yield return StartCoroutine (fade (color, 1f, duration));
			Framework.OnSceneChange ();
			Framework.secneChangeEvent.Invoke ();
			if (_currentScene != null) {
				yield return StartCoroutine (_currentScene.OnClose ());
			}
			Debug.Log ("シーン遷移: " + typeof(TScene).FullName);
			// The prefab path is the registered directory plus "Scene"; for example,
			// "Prefabs/Title/" gives "Prefabs/Title/Scene".
			var scene = ResourceManager.Instanciate<TScene> (_dictionary [typeof(TScene)] + "Scene", gameObject);
			_currentScene = scene;
			yield return StartCoroutine (scene.Ready ());
			yield return StartCoroutine (scene.OnOpen ());
		}

		IEnumerator fade( Color color , float alpha , float duration ){
			_fade.gameObject.SetActive (true);
			var from = _fade.color.a;
			// Interpolates from the current alpha; for example, 0 to 1 over 0.5 s is about 0.5 at
			// 0.25 s. A duration of 0 skips the loop and sets the target at once.
			for (float time = 0f; time < duration; time += Time.deltaTime) {
				color.a = Mathf.Lerp (from, alpha, time / duration);
				_fade.color = color;
				yield return null;
			}
			color.a = alpha;
			_fade.color = color;
			// The image is switched off once fully transparent, so it stops drawing.
			_fade.gameObject.SetActive (alpha > 0f);
		}
	}
}
