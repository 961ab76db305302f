/*
 * Defines two MonoBehaviour base layers: Behaviour adds nothing. BehaviourEx adds prefab loading
 * through ResourceManager, an upward component search, active-state helpers and a tween controller
 * accessor. It also provides disposal through TrashBox and a coroutine that runs an action after a
 * delay.
 */
using UnityEngine;
using System.Collections;
using System;
using briteren.framework.common;
using briteren.framework.resource;
using briteren.framework.util.tween;

namespace briteren.framework.util{

	//Level1
    //MonoBehavior基底クラスの処理を挟み込む
	public class Behaviour : MonoBehaviour {
	}

	//Level2					
	//コンポーネント取得に便利なメソッドを追加
	public class BehaviourEx : Behaviour {

		public static GameObject loadPrefabFromResources( string prefabPath , GameObject parent ){
			return ResourceManager.Instanciate (prefabPath, parent);
		}

		public static T loadPrefabFromResources<T>( string prefabPath , GameObject parent ) where T : Component
		{
			return ResourceManager.Instanciate<T> (prefabPath, parent);
		}

		public static T loadPrefabFromResources<T>( string prefabPath ) where T : Component
		{
			return ResourceManager.Instanciate<T> (prefabPath, null);
		}

		public TComponent getComponentForParentDirection< TComponent >() where TComponent : Component{
			// The search starts at the parent, so a component on this object itself is never
			// returned; if nothing up to the root matches, it returns null.
			for (Transform transform = base.transform.parent; transform != null; transform = transform.parent) {
				TComponent component = transform.GetComponent<TComponent>();
				if ( component != null)
				{
					return component;
				}
			}
			return null;
		}

        public bool isActive
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

		public virtual void SetActive( bool b ){
			// SetActive is called only on a change. activeSelf ignores parents, so an object
			// hidden through an inactive parent still counts as active.
			if ( isActive != b) {
				gameObject.SetActive (b);
			}
		}

        public bool active
        {
            get
            {
                return isActive;
            }
            set
            {
              	SetActive(value);
            }
        }

        public virtual TweenController tweenController {
			get{
				return gameObject.tweenController ();
			}
		}

        //自殺する
        public void suicide()
        {
			// The object is handed to TrashBox rather than destroyed here.
			TrashBox.add (gameObject);
        }

        /// <summary>
        /// Start this with StartCoroutine. The wait uses scaled time, and a null action just ends
        /// the coroutine after the wait.
        /// </summary>
        public IEnumerator delay(float duration,Action action)
        {
            yield return new WaitForSeconds(duration);

            if (action != null)
            {
                action();
            }
        }


	}

}
