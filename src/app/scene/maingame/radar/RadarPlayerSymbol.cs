/*
 * Loads the radar's player marker prefab and, in setup, the model shown beneath it.
 */
namespace app.scene.maingame.radar {

	using UnityEngine;
	using app.system.location.map;
	using app.data;
	using briteren.framework.util;

	public class RadarPlayerSymbol : Scene.Object
	{
		private GameObject _model;

		//	Prefab のパス.
		public static string prefabPath {
			get { return Scene.RadarPrefabDirectory + "/RadarPlayerSymbol"; }
		}

		public static RadarPlayerSymbol create(GameObject parent)
		{
			RadarPlayerSymbol radarPlayerSymbol = BehaviourEx.loadPrefabFromResources<RadarPlayerSymbol>(prefabPath, parent);
			Debug.Assert(radarPlayerSymbol != null);

			radarPlayerSymbol.SetActive(true);

			return radarPlayerSymbol;
		}

		public void setup() {
			// setup loads the model as a child of this object.
			_model = BehaviourEx.loadPrefabFromResources(Scene.RadarPrefabDirectory + "/mapobject_yellow", gameObject);
		}
	}
}
