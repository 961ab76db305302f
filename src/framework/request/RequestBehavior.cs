/*
 * Request components that count as complete once they are destroyed. A RequestBehavior is either
 * created on a new child object or added to an existing one, with an optional initializer run
 * before it is returned. Close destroys it, and isComplete turns true once Unity's null check sees
 * it destroyed. WaitForComplete runs one coroutine and destroys itself when that coroutine ends,
 * and wait lets another coroutine poll for that.
 */
using UnityEngine;
using System;
using System.Collections;
using briteren.framework.util;

namespace briteren.framework.request{

	//リクエスト: 閉じる(破棄される)と完了
	public class RequestBehavior : CoroutineBehaviour {

		public static T Instanciate<T>( GameObject parent , Action<T> initializer = null ) where T : RequestBehavior {
			var request = parent.createEmptyGameObject (typeof(T).Name).AddComponent<T> ();
			if (initializer != null) {
				initializer (request);
			}
			return request;
		}

		public static T AddToSelf<T>( GameObject self , Action<T> initializer = null ) where T : RequestBehavior {
			var request = self.AddComponent<T> ();
			if (initializer != null) {
				initializer (request);
			}
			return request;
		}

		public virtual void Close(){
			Destroy (this);
		}

		public bool isComplete(){
			// This relies on Unity's overloaded ==: a destroyed component compares equal to null
			// while the C# reference still exists, so callers can keep the reference and poll it.
			return this == null;
		}
	}

	public class RequestBehavior<TOwner> : RequestBehavior where TOwner : Component {
		public TOwner owner {
			get {
				var owner = GetComponent<TOwner> ();
				return owner != null ? owner : getComponentForParentDirection<TOwner> ();
			}
		}
	}

	public static class RequestExtentions {
		//自身にリクエストを追加する
		public static T executeRequest<T>( this Component self ) where T : RequestBehavior {
			// The request goes onto self's own GameObject, not a child, and no initializer is run.
			return RequestBehavior.AddToSelf<T> (self.gameObject);
		}
	}

	//コンポーネントが破棄されると完了
	public class RequestComponent : CoroutineBehaviour {
	}

	//コルーチンが終わると完了
	public class WaitForComplete : RequestComponent {
		public WaitForComplete setup( IEnumerator routine ){
			StartCoroutine (run (routine));
			return this;
		}

		IEnumerator run( IEnumerator routine ){
			// Yielding on the nested StartCoroutine means Destroy runs only after the routine,
			// including all its own yields, has finished.
			yield return StartCoroutine (routine);
			Destroy (this);
		}

		public IEnumerator wait(){
			// Checks once per frame until this component has been destroyed.
			while (this != null) {
				yield return null;
			}
		}
	}

	//リクエストを実行して待つ
	public class RequestExecutor : CoroutineBehaviour {
	}

	//結果を通知するリクエスト
	public class Request<TResult> : briteren.framework.flow.Flow<TResult> {
	}
}
