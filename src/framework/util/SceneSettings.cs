/*
 * Builds scene settings components from prefabs. Register maps a settings type to a path prefix.
 * InstanciateSceneSetting instantiates the matching prefab under the scene's GameObject, activates
 * it and returns its settings component. DefaultSceneSettings needs no registration and holds
 * camera and UI layer references set in the inspector.
 */
using System.Collections.Generic;
using briteren.framework.resource;
using briteren.framework.scene;
using briteren.framework.util;
using UnityEngine;

namespace briteren.framework.scene{

	public class DefaultSceneSettings : SceneSettings{
		[SerializeField]
		public Camera mainCamera;

		[SerializeField]
		public Camera uGuiCamera;

		[SerializeField]
		public GameObject uGuiRoot;

		[SerializeField]
		public GameObject uGuiMiddleLayers;

		[SerializeField]
		public GameObject uGuiLowLayers;

		[SerializeField]
		public GameObject uGuiHighLayers;
		
		[SerializeField]
		public GameObject sceneRoot;
	}

	//シーンセッティング作成機能
	public class SceneSettings : MonoBehaviour {

		static Dictionary<System.Type, string> _dictionary = new Dictionary<System.Type, string>();

	    //TSceneSettingsに対するパス登録
		public static void Register<TSceneSettings>( string path )where TSceneSettings : SceneSettings {
			// Only the first registration for a type counts; later paths for that type are
			// ignored.
			if (!_dictionary.ContainsKey (typeof(TSceneSettings))) {
				_dictionary.Add (typeof(TSceneSettings), path);
			}
		}


	    //デフォルトセットアップかパスで指定されたものをシーンに登録する
		public static TSceneSettings InstanciateSceneSetting<TSceneSettings>( Scene scene ) where TSceneSettings : SceneSettings{


			Debug.Assert (scene != null);
			
			if (typeof(TSceneSettings) == typeof(DefaultSceneSettings)) {			
				GameObject ins = ResourceManager.Instanciate(Define.Prefab.DIR + "DefaultSceneSettings", scene.gameObject);
				Debug.Assert (ins != null);
				TSceneSettings setting = ins.GetComponent<TSceneSettings> ();
				Debug.Assert (setting != null);
				// Activating the instance makes it usable even if the prefab was saved inactive.
				ins.SetActive (true);
				return setting;
				
			} else {
				// For example, registering "Prefabs/Title/" loads "Prefabs/Title/SceneSettings".
				// An unregistered type throws KeyNotFoundException here.
				string path = _dictionary [typeof(TSceneSettings)] + "SceneSettings";
				GameObject ins = ResourceManager.Instanciate(path, scene.gameObject);
				Debug.Assert (ins != null);
				TSceneSettings setting = ins.GetComponent<TSceneSettings> ();
				Debug.Assert (setting != null);
				ins.SetActive (true);
				return setting;
			}
			
		}
					
	}

}
