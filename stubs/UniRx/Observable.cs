// Stands in for UniRx.Observable: the factory methods and LINQ-style operators the game calls, handing on to
// System.Reactive (System.Reactive.Linq.Observable); the time-based ones (Timeout, ThrottleFirst, EveryUpdate)
// run on the frame loop with engine time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Threading;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
	public static partial class Observable
	{
		static IScheduler Main => MainThreadScheduler.Instance;
		static IScheduler Now => ImmediateScheduler.Instance;

		// ---- creation ----
		public static IObservable<T> Empty<T>() => Rx.Empty<T>(Now);
		public static IObservable<T> Return<T>(T value) => Rx.Return(value, Now);
		public static IObservable<T> Throw<T>(Exception error) => Rx.Throw<T>(error, Now);

		// ---- frame loop and engine time ----
		/// <summary>0, 1, 2... once per frame, from the next Update on.</summary>
		public static IObservable<long> EveryUpdate() => Rx.Create<long>(o => { long i = 0; return MainThreadDispatcher.Instance.AddUpdate(() => o.OnNext(i++)); });
		/// <summary>What the game calls as this.EveryUpdate() on a MonoBehaviour: EveryUpdate until the component is destroyed.</summary>
		public static IObservable<long> EveryUpdate(this Component component) => Rx.TakeUntil(EveryUpdate(), Triggers.ObservableTriggerExtensions.OnDestroyAsObservable(component));
		public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Timeout(source, dueTime, Main);
		/// <summary>Passes a value, then ignores values for dueTime (engine time).</summary>
		public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Create<T>(o =>
		{
			double gate = double.NegativeInfinity;
			return source.Subscribe(new AnonymousObserver<T>(v => { if (Time.time < gate) return; gate = Time.time + dueTime.TotalSeconds; o.OnNext(v); }, o.OnError, o.OnCompleted));
		});

		// ---- coroutines ----
		internal static IObservable<T> FromCoroutineCore<T>(Func<IObserver<T>, CancellationToken, IEnumerator> f) => Rx.Create<T>(o =>
		{
			var cts = new CancellationTokenSource();
			var d = MainThreadDispatcher.Instance;
			var c = MainThreadDispatcher.StartCoroutine(f(o, cts.Token));
			return Disposable.Create(() => { cts.Cancel(); if (d != null && c != null) d.StopCoroutine(c); });
		});

		// ---- operators ----
		public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);
		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
		public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) => Rx.Select(source, selector);
		public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, Func<T, IObservable<R>> selector) => Rx.SelectMany(source, selector);
		public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);
		public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler) where TException : Exception => Rx.Catch(source, errorHandler);
		public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction) => Rx.Finally(source, finallyAction);
		public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count, int skip) => Rx.Buffer(source, count, skip);
		public static IObservable<A> Scan<T, A>(this IObservable<T> source, A seed, Func<A, T, A> accumulator) => Rx.Scan(source, seed, accumulator);
		public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);
		public static IObservable<R> CombineLatest<L, Rt, R>(this IObservable<L> left, IObservable<Rt> right, Func<L, Rt, R> selector) => Rx.CombineLatest(left, right, selector);
		public static IConnectableObservable<T> Publish<T>(this IObservable<T> source) => new Connectable<T>(Rx.Publish(source));

		sealed class Connectable<T> : IConnectableObservable<T>
		{
			internal readonly System.Reactive.Subjects.IConnectableObservable<T> m_Inner;
			public Connectable(System.Reactive.Subjects.IConnectableObservable<T> inner) { m_Inner = inner; }
			public IDisposable Connect() => m_Inner.Connect();
			public IDisposable Subscribe(IObserver<T> observer) => m_Inner.Subscribe(observer);
		}
	}
}
