/*
 * A MonoBehaviour base class that adds visibility helpers, access to a tween controller, a helper
 * that attaches a request component, and coroutine helpers that suspend until something finishes.
 * Each WaitComplete overload runs StartCoroutine on this component, mostly wrapping a matching
 * WaitFor iterator. Each WaitFor checks its condition once per frame: a GameObject being
 * destroyed, a UnityEvent firing, an observable or request completing or erroring, a tweener
 * stopping, or requests reporting complete. Lists are awaited in order, one after another.
 * Subscriptions are tied to this GameObject with AddTo, so they are disposed when it is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using briteren.framework.request;
using briteren.framework.util.tween;
using uTools;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

namespace briteren.framework.util {
	/// <summary>
	/// MonoBehaviourExtends
	/// </summary>
	public class MonoBehaviourEx : MonoBehaviour {


		#region MonoBehaviour
		/// <summary>
		/// 初期化イベント
		/// </summary>
		public virtual void OnResourcesLoad(){}
		/// <summary>
		/// 複製時
		/// </summary>
		public virtual void OnPrefabClone(){}
		/// <summary>
		/// 複製完了時
		/// </summary>
		public virtual void OnInstanciate(){}

		#endregion
		#region drawable
		/// <summary>
		/// 活性化　ゲームオブジェクトがアクティブかどうか。
		/// </summary>
		/// <returns>
		/// 表示状態なら<c>true</c> .
		/// </returns>
		public bool IsActive(){ return gameObject.activeSelf;}
		public virtual void SetActive(bool b){
			// gameObject.SetActive is called only when the state actually changes.
			if (IsActive()!=b)gameObject.SetActive(b);
		}
		public virtual void Enable(){
			SetActive(true);
		}
		public virtual void Disable(){
			SetActive(false);
		}
		public virtual void Show(){
			Enable();
			// Show activates the object and enables its Renderer, but Hide only disables the
			// Renderer and leaves the object active.
			if(GetComponent<Renderer>() != null) GetComponent<Renderer>().enabled = true;
		}
		public virtual void Hide(){
			if(GetComponent<Renderer>() != null) GetComponent<Renderer>().enabled = false;
		}
		public virtual bool visible{
			// Unlike Show and Hide, this property has no null guard, so it needs a Renderer on
			// this GameObject.
			get{return GetComponent<Renderer>().enabled;}
			set{GetComponent<Renderer>().enabled = value;}
		}
		
		#endregion
		#region tween
		public virtual TweenController tweenController {
			get { return gameObject.tweenController (); }
		}
		#endregion
		#region ==== その他ユーティリティメソッド ====
		
		protected TRequest _request<TRequest>(Action<TRequest> initlizer) where TRequest :RequestBehavior{
			return RequestBehavior.AddToSelf(this.gameObject, initlizer);
		
		}
		
		#endregion

		
		#region ==== 処理上書き: コルーチン====
		/// <summary>
		/// 指定時間待機した後にアクションを呼び出します。
		/// </summary>
		public IEnumerator delay(float duration, Action action){
			yield return new WaitForSeconds(duration);
			// A null action makes this a plain wait.
			if (action!=null)action();
		}
		
		/// <summary>
		/// GameObjectが消失するまで、しばらく停止させます。(StartCoroutineをラップします）
		/// </summary>
		/// <returns>The complete.</returns>
		/// <param name="go">Go.</param>
		protected Coroutine WaitComplete(GameObject go){
			return StartCoroutine(WaitFor(go));
		}
		protected Coroutine WaitComplete(IEnumerator enumerator){
			return StartCoroutine(enumerator);
		}
		public Coroutine WaitComplete(List<IEnumerator> enumerators){
			return StartCoroutine(WaitFor(enumerators));
		}
		
		protected Coroutine WaitComplete(RequestBehavior request){
			return StartCoroutine(WaitFor(request));
		}
		
		protected Coroutine WaitComplete(List<RequestBehavior> requests){
			return StartCoroutine(WaitFor(requests));
		}
		
		
		public Coroutine WaitComplete(uTweener tweener){
			return StartCoroutine(WaitFor(tweener));
		}
		
		public Coroutine WaitComplete(UnityEvent evt){
			return StartCoroutine(WaitFor(evt));
		}
		

		public IEnumerator WaitFor(GameObject go){
			// Unity's overloaded == treats a destroyed GameObject as null, so the loop ends once
			// the object is destroyed.
			while (go != null) { yield return null; }
		}
		/// <summary>
		/// UniRxでイベントを購読し、イベントが発火するまで待機します。
		/// 本処理をコールする際、対象のゲームオブジェクトが非アクティブになっていないように注意してください。
		/// アクティブでない場合、StartCoroutineで待機することができないため
		/// </summary>
		/// <param name="evt">Evt.</param>
		public IEnumerator WaitFor(UnityEvent evt){
			bool end = false;
			// The first invocation sets the flag that the loop polls each frame, and the
			// subscription is then disposed so later invocations are ignored.
			var subscription = evt.AsObservable ().Subscribe ((_) => end = true).AddTo (this.gameObject);
			while (!end) {
				yield return null;
			}
			subscription.Dispose ();
		}
		
		public IEnumerator WaitFor<T> (IObservable<T> observable){
			if (observable == null) yield break;
			var isDone = false;
			// Emitted values are ignored, and either OnError or OnCompleted ends the wait. An
			// observable that never terminates keeps this waiting, while a null observable returns
			// immediately.
			observable.Subscribe((response)=>{},(exception)=>{isDone = true;},()=>{isDone = true;}).AddTo(this.gameObject);
			while(!isDone) yield return null;
		}
		
		public IEnumerator WaitFor(uTweener tweener){
			if (tweener == null)
				yield break;
			while (IsTweening(tweener)) {
				yield return null;
			}
		}
		
		static bool IsTweening(uTweener tweener) {
			// A tween counts as running while its component is enabled and its GameObject is
			// active in the hierarchy, so deactivating the object also ends the wait.
			return tweener != null && tweener.gameObject.activeInHierarchy && tweener.enabled;
		}
		
		private IEnumerator WaitFor(RequestBehavior request){
			while (request != null) {
				// A null request ends the wait at once.
				if(request.isComplete()){
					break;
				}
				yield return null;
			}
		}
		private IEnumerator WaitFor(List<RequestBehavior> requests){
			foreach (var request in requests) {
				// Requests are awaited in list order. If the second finishes before the first, the
				// loop still waits for the first and then passes the second within the same frame.
				yield return StartCoroutine(WaitFor(request));
			}
		}
		
		public IEnumerator WaitFor(IEnumerator wait){
			yield return StartCoroutine(wait);
		}
		
		public IEnumerator WaitFor(List<IEnumerator> waiters){
			foreach (var wait in waiters) {
				yield return StartCoroutine(wait);
			}
		}
		
		public IEnumerator WaitFor<TResult> (Request<TResult> request) where TResult : new(){
			if (request == null) yield break;
			
			var isDone = false;
			
			// As with the observable overload, either error or completion ends the wait.
			request.Subscribe((response)=>{},(exception)=>{isDone = true;},()=>{isDone = true;}).AddTo(this.gameObject);
			while(!isDone) yield return null;
		}

		#endregion

	}
}
