/*
 * Adds helpers to BehaviourEx for waiting on many kinds of targets from a coroutine, for attaching
 * request components and for instantiating prefabs through ResourceManager. wait and WaitComplete
 * both start WaitFor as a coroutine on this behaviour. WaitFor tests the target's runtime type in
 * a fixed order and chooses how to wait from the first type that matches. Observables are reached
 * through reflection into waitObservable, which stays subscribed with a private Observer until
 * completion or error.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using briteren.framework.resource;
using uTools;

namespace briteren.framework.util{

	//Level3
	//コルーチンの待機とリクエストの生成を追加
	public class CoroutineBehaviour : BehaviourEx {

		public static T loadPrefabFromResources<T>( GameObject parent , string prefabPath ) where T : Component
		{
			return ResourceManager.Instanciate<T> (prefabPath, parent);
		}

		public TRequest request<TRequest>() where TRequest : Component {
			// Each call adds another component, even when a TRequest already exists on this
			// GameObject.
			return gameObject.AddComponent<TRequest> ();
		}

		//対象が終わるまで待つ (IEnumerator, Coroutine, 秒数, tween, 破棄されるまでのComponent/GameObject, IObservable)
		public Coroutine wait( object target ){
			return StartCoroutine (WaitFor (target));
		}

		public Coroutine WaitComplete( object target ){
			return wait (target);
		}

		public IEnumerator WaitFor( object target ){
			// Order matters here: a CustomYieldInstruction is also an IEnumerator, so it is
			// started as a nested coroutine by this branch and never reaches the yield-instruction
			// branch below.
			if (target is IEnumerator) {
				yield return StartCoroutine ((IEnumerator)target);
			} else if (target is Coroutine || target is YieldInstruction || target is CustomYieldInstruction) {
				yield return target;
			} else if (target is float || target is int || target is double) {
				yield return new WaitForSeconds (Convert.ToSingle (target));
			} else if (target is IEnumerable<IEnumerator>) {
				foreach (var enumerator in (IEnumerable<IEnumerator>)target) {
					yield return StartCoroutine (enumerator);
				}
			} else if (target is uTweener) {
				var tweener = (uTweener)target;
				// Ends once the tweener is destroyed, its GameObject leaves the active hierarchy,
				// or it is disabled. A tween that is not yet enabled when the wait starts ends it
				// without waiting a frame.
				while (tweener != null && tweener.gameObject.activeInHierarchy && tweener.enabled) {
					yield return null;
				}
			} else if (target is UnityEngine.Object) {
				var obj = (UnityEngine.Object)target;
				// Unity's overloaded != makes a destroyed Component or GameObject compare equal to
				// null, so the loop ends after destruction.
				while (obj != null) {
					yield return null;
				}
			} else if (target != null) {
				// A null target, or one that implements no IObservable<T>, ends the wait
				// immediately. Only the first matching interface is used.
				foreach (var type in target.GetType ().GetInterfaces ()) {
					if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(IObservable<>)) {
						// NonPublic|Static is needed because waitObservable is private and static.
						// MakeGenericMethod binds it to the observable's element type.
						var method = typeof(CoroutineBehaviour).GetMethod ("waitObservable", BindingFlags.NonPublic | BindingFlags.Static);
						yield return StartCoroutine ((IEnumerator)method.MakeGenericMethod (type.GetGenericArguments ()[0]).Invoke (null, new object[]{ target }));
						break;
					}
				}
			}
		}

		static IEnumerator waitObservable<T>( IObservable<T> observable ){
			var isDone = false;
			// OnNext values are ignored. If the observable completes during Subscribe, the loop
			// yields no frames, and leaving the using block unsubscribes.
			using (observable.Subscribe (new Observer<T> (() => isDone = true))) {
				while (!isDone) {
					yield return null;
				}
			}
		}

		class Observer<T> : IObserver<T> {
			Action _onEnd;
			public Observer( Action onEnd ){ _onEnd = onEnd; }
			public void OnNext( T value ){}
			public void OnError( Exception error ){ _onEnd (); }
			public void OnCompleted(){ _onEnd (); }
		}
	}

	public static class CoroutineExtentions {
		/// <summary>
		/// Lets a coroutine write yield return 0.5f.wait() to wait half a second.
		/// </summary>
		public static WaitForSeconds wait( this float seconds ){
			return new WaitForSeconds (seconds);
		}
	}
}
