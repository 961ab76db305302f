/*
 * Flow is a RequestBehavior whose Open starts the overridable OpenCorutine coroutine and whose
 * Close destroys its GameObject; InstanciateFlow creates one under a parent, by default under the
 * flow manager's object. Flow<TResponse> adds an observable result: a subclass calls onSuccess or
 * onError, which notifies subscribers and then closes the flow. Subscribers must attach before
 * that point to see a success value.
 */
using System.Collections;

using UnityEngine;

using briteren.framework.request;

using System;
using UniRx;

namespace briteren.framework.flow {
    public class Flow : RequestBehavior, IFlow {
        public void Open() {
            // Returns at once; the coroutine runs on this MonoBehaviour, so destroying the object
            // through Close stops it.
            StartCoroutine(OpenCorutine());
        }

        public override void Close() {
            if(gameObject != null) {
                Destroy(gameObject);
            }
        }

        public virtual IEnumerator OpenCorutine() {
            yield return null;
        }

        static public T InstanciateFlow<T>(GameObject parent, Action<T> initializer = null) where T : Flow {
            return RequestBehavior.Instanciate<T>(parent, initializer);
        }

        static public T InstanciateFlow<T>() where T : Flow {
            return InstanciateFlow<T>(Managers.flowManager.gameObject);
        }
    }


    /**
     *  ジェネリクスFlow版無理矢理RxFlow
     *
     *  IObservableを追加した背景は、どんなFlowでも統一した形で使いたかったので追加
     */
    public class Flow<TResponse> : Flow, IObservable<TResponse> {
        public IDisposable Subscribe(IObserver<TResponse> observer) {
            return _subject.Subscribe(observer);
        }

        protected void onSuccess(TResponse response) {
            _subject.OnNext(response);

            // Close runs after OnNext, so subscribers react while the GameObject still exists;
            // OnCompleted is never sent.
            Close();
        }

        protected void onError(Exception exception) {
            _subject.OnError(exception);

            Close();
        }

        /// <summary>
        /// The Subject keeps no last value, so a subscriber attached after onSuccess misses the
        /// result.
        /// </summary>
        private Subject<TResponse> _subject = new Subject<TResponse>();
    }
}
