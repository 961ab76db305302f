/*
 * Loads assets from Resources and instantiates prefabs under a parent. Load logs an error for a
 * missing path and returns null, and both Instanciate overloads pass that null on instead of
 * throwing.
 */
using UnityEngine;

namespace briteren.framework.resource{

	//Resources以下のプレハブの読み込みと生成
	public static class ResourceManager {

		public static T Load<T>( string path ) where T : Object {
			var resource = Resources.Load<T> (path);
			if (resource == null) {
				Debug.LogError ("リソースがありません: " + path);
			}
			return resource;
		}

		public static void Prepare( string path ){
			Load<Object> (path);
		}

		public static GameObject Instanciate( string path , GameObject parent ){
			var prefab = Load<GameObject> (path);
			if (prefab == null) {
				return null;
			}
			// worldPositionStays false keeps the prefab's local layout under the parent. The name
			// is reset to the prefab's name, which drops Unity's "(Clone)" suffix.
			var instance = parent != null ? Object.Instantiate (prefab, parent.transform, false) : Object.Instantiate (prefab);
			instance.name = prefab.name;
			return instance;
		}

		public static T Instanciate<T>( string path , GameObject parent ) where T : Component {
			var instance = Instanciate (path, parent);
			// This can still be null when the prefab has no T component.
			return instance != null ? instance.GetComponent<T> () : null;
		}
	}
}
