/*
 * Offers two lock schemes that report locked while any holder remains. Locks keeps a list of owner
 * objects and prunes null and destroyed Unity objects whenever isLocked is read. It hands out a
 * handle whose Dispose removes that owner. LockList is a component holding Lock objects. Each Lock
 * ends when it is disposed, when its GameObject is destroyed or when its timer, counted down in
 * Update, runs out, and isLocked drops the released ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace briteren.framework.util{

	//所有者が生きている間ロックされる
	public class Locks {
		List<object> _owners = new List<object>();

		public bool isLocked {
			get {
				_owners.RemoveAll (isReleased);
				return _owners.Count != 0;
			}
		}

		//ロックの取得: 返り値をDisposeすると外れる
		public IDisposable get( object owner ){
			// A null owner is never stored, yet a handle is still returned. A repeated owner is
			// stored only once, so disposing any one of its handles releases it for all of them.
			if (owner != null && !_owners.Contains (owner)) {
				_owners.Add (owner);
			}
			return new Handle (this, owner);
		}

		public IDisposable add( object owner ){
			return get (owner);
		}

		class Handle : IDisposable {
			Locks _locks;
			object _owner;
			public Handle( Locks locks , object owner ){ _locks = locks; _owner = owner; }
			public void Dispose(){ _locks.release (_owner); }
		}

		public void release( object owner ){
			_owners.Remove (owner);
		}

		static bool isReleased( object owner ){
			var obj = owner as UnityEngine.Object;
			// A destroyed Unity object is non-null as a reference but equals null under Unity's
			// overloaded ==, which is how destroyed owners are detected.
			return owner == null || (!ReferenceEquals (obj, null) && obj == null);
		}
	}

	//所有者が破棄されるか、Disposeか、時間切れで外れる
	public class Lock : IDisposable {
		GameObject _owner;
		bool _disposed;

		//残り時間(秒) 負なら時間切れなし
		public float timer = -1f;

		public Lock( GameObject owner ){
			_owner = owner;
		}

		public GameObject owner { get { return _owner; } }

		public bool isReleased { get { return _disposed || _owner == null; } }

		public Lock setTimeout( float timeOut = -1f ){
			timer = timeOut;
			return this;
		}

		public void Dispose(){
			_disposed = true;
		}
	}

	public class LockList : MonoBehaviour {
		List<Lock> _locks = new List<Lock>();

		public Lock createLock( GameObject owner ){
			var lck = new Lock (owner);
			_locks.Add (lck);
			return lck;
		}

		public bool isLocked(){
			_locks.RemoveAll (lck => lck.isReleased);
			return _locks.Count != 0;
		}

		public bool isLockedBy<TComponent>() where TComponent : Component {
			// isLocked runs first, so released locks are pruned before lck.owner is dereferenced.
			return isLocked () && _locks.Exists (lck => lck.owner.GetComponent<TComponent> () != null);
		}

		void Update(){
			foreach (var lck in _locks) {
				if (lck.timer >= 0f) {
					lck.timer -= Time.deltaTime;
					// For example, a timer of 0.5 with 0.2 s frames goes 0.3, 0.1, then -0.1 and
					// is disposed on the third frame. The lock leaves the list only at the next
					// isLocked call.
					if (lck.timer <= 0f) {
						lck.Dispose ();
					}
				}
			}
		}
	}
}
