/*
 * Creates the marker shown at the map center. create instantiates and activates the
 * RaderPlayerSymbol prefab under a parent, and setup then adds the mapobject_yellow model as its
 * child.
 */
using UnityEngine;
using briteren.framework;
using briteren.framework.util;
using briteren.framework.resource;

namespace app.scene.maingame.map {
	public class RaderPlayerSymbol : CoroutineBehaviour {
		private GameObject _model;
		
		public static string	prefabPath {
			get {return Scene.ScenePrefabDirectory + "Map/RaderPlayerSymbol";}
		}
		
		public static RaderPlayerSymbol create(GameObject parent) {
			var ret = ResourceManager.Instanciate<RaderPlayerSymbol>(prefabPath, parent);
			Debug.Assert(ret != null);
			ret.SetActive(true);
			
			return ret;
		}
		
		public void setup() {
			_model = ResourceManager.Instanciate(Scene.ScenePrefabDirectory + "Map/mapobject_yellow", this.gameObject);
		}

	}

}
