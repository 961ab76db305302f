// Stands in for UniRx.Observable: factory methods and LINQ-style operators, handing on to System.Reactive
// (System.Reactive.Linq.Observable); every time-based one (Timer, Interval, Timeout, Throttle, Sample, Delay,
// ThrottleFirst, EveryUpdate, NextFrame, TimerFrame, DelayFrame) runs on Scheduler.MainThread (engine time).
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
		public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Rx.Create(subscribe);
		public static IObservable<T> Empty<T>() => Rx.Empty<T>(Now);
		public static IObservable<T> Never<T>() => Rx.Never<T>();
		public static IObservable<T> Return<T>(T value) => Rx.Return(value, Now);
		public static IObservable<Unit> ReturnUnit() => Rx.Return(Unit.Default, Now);
		public static IObservable<T> Throw<T>(Exception error) => Rx.Throw<T>(error, Now);
		public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory) => Rx.Defer(observableFactory);
		public static IObservable<int> Range(int start, int count) => Rx.Range(start, count, Now);
		public static IObservable<T> Start<T>(Func<T> function) => Rx.Defer(() => Rx.Return(function(), Now));
		public static IObservable<Unit> Start(Action action) => Rx.Defer(() => { action(); return Rx.Return(Unit.Default, Now); });

		// ---- frame loop and engine time ----
		public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, Main);
		public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period) => Rx.Timer(dueTime, period, Main);
		public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, Main);
		/// <summary>0, 1, 2... once per frame, from the next Update on.</summary>
		public static IObservable<long> EveryUpdate() => Rx.Create<long>(o => { long i = 0; return MainThreadDispatcher.Instance.AddUpdate(() => o.OnNext(i++)); });
		/// <summary>What the game calls as this.EveryUpdate() on a MonoBehaviour: EveryUpdate until the component is destroyed.</summary>
		public static IObservable<long> EveryUpdate(this Component component) => Rx.TakeUntil(EveryUpdate(), Triggers.ObservableTriggerExtensions.OnDestroyAsObservable(component));
		public static IObservable<long> TimerFrame(int dueTimeFrameCount) => Rx.Create<long>(o =>
		{
			int n = 0;
			IDisposable d = null;
			d = MainThreadDispatcher.Instance.AddUpdate(() => { if (++n < dueTimeFrameCount) return; d.Dispose(); o.OnNext(0); o.OnCompleted(); });
			return d;
		});
		public static IObservable<Unit> NextFrame() => Rx.Select(TimerFrame(1), _ => Unit.Default);
		public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount) => Rx.Create<T>(o =>
		{
			var cd = new CompositeDisposable();
			cd.Add(source.Subscribe(new AnonymousObserver<T>(
				v => cd.Add(TimerFrame(frameCount).Subscribe(new AnonymousObserver<long>(_ => o.OnNext(v), o.OnError, () => { }))),
				e => o.OnError(e),
				() => cd.Add(TimerFrame(frameCount).Subscribe(new AnonymousObserver<long>(_ => o.OnCompleted(), o.OnError, () => { }))))));
			return cd;
		});
		public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Timeout(source, dueTime, Main);
		public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Throttle(source, dueTime, Main);
		public static IObservable<T> Sample<T>(this IObservable<T> source, TimeSpan interval) => Rx.Sample(source, interval, Main);
		public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Delay(source, dueTime, Main);
		public static IObservable<T> DelaySubscription<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.DelaySubscription(source, dueTime, Main);
		/// <summary>Passes a value, then ignores values for dueTime (engine time).</summary>
		public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Create<T>(o =>
		{
			double gate = double.NegativeInfinity;
			return source.Subscribe(new AnonymousObserver<T>(v => { if (Time.time < gate) return; gate = Time.time + dueTime.TotalSeconds; o.OnNext(v); }, o.OnError, o.OnCompleted));
		});
		public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) => Rx.ObserveOn(source, Main);
		public static IObservable<T> SubscribeOnMainThread<T>(this IObservable<T> source) => source;

		// ---- coroutines ----
		/// <summary>Runs the coroutine on the MainThreadDispatcher; Unit and completion when it ends.</summary>
		public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine) => FromCoroutineCore<Unit>((o, t) => Wrap(coroutine(), o, t));
		public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine) => FromCoroutineCore<T>((o, t) => coroutine(o));
		static IEnumerator Wrap(IEnumerator e, IObserver<Unit> o, CancellationToken t)
		{
			yield return e;
			if (t.IsCancellationRequested) yield break;
			o.OnNext(Unit.Default);
			o.OnCompleted();
		}
		internal static IObservable<T> FromCoroutineCore<T>(Func<IObserver<T>, CancellationToken, IEnumerator> f) => Rx.Create<T>(o =>
		{
			var cts = new CancellationTokenSource();
			var d = MainThreadDispatcher.Instance;
			var c = MainThreadDispatcher.StartCoroutine(f(o, cts.Token));
			return Disposable.Create(() => { cts.Cancel(); if (d != null && c != null) d.StopCoroutine(c); });
		});

		// ---- operators ----
		public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);
		public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => Rx.Select(source, _ => Unit.Default);
		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
		public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) => Rx.Select(source, selector);
		public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, Func<T, IObservable<R>> selector) => Rx.SelectMany(source, selector);
		public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, IObservable<R> other) => Rx.SelectMany(source, _ => other);
		public static IObservable<R> SelectMany<T, C, R>(this IObservable<T> source, Func<T, IObservable<C>> collectionSelector, Func<T, C, R> resultSelector) => Rx.SelectMany(source, collectionSelector, resultSelector);
		public static IObservable<R> ContinueWith<T, R>(this IObservable<T> source, Func<T, IObservable<R>> selector) => Rx.SelectMany(Rx.LastAsync(source), selector);
		public static IObservable<R> ContinueWith<T, R>(this IObservable<T> source, IObservable<R> other) => Rx.SelectMany(Rx.LastAsync(source), _ => other);
		public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);
		public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) => Rx.Do(source, onNext, onError);
		public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) => Rx.Do(source, onNext, onCompleted);
		public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) => Rx.Do(source, onNext, onError, onCompleted);
		public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError) => Rx.Do(source, _ => { }, onError);
		public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted) => Rx.Do(source, _ => { }, onCompleted);
		public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler) where TException : Exception => Rx.Catch(source, errorHandler);
		public static IObservable<T> CatchIgnore<T>(this IObservable<T> source) => Rx.Catch<T, Exception>(source, _ => Rx.Empty<T>(Now));
		public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction) where TException : Exception => Rx.Catch<T, TException>(source, e => { errorAction(e); return Rx.Empty<T>(Now); });
		public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction) => Rx.Finally(source, finallyAction);
		public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count) => Rx.Buffer(source, count);
		public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count, int skip) => Rx.Buffer(source, count, skip);
		public static IObservable<T> Scan<T>(this IObservable<T> source, Func<T, T, T> accumulator) => Rx.Scan(source, accumulator);
		public static IObservable<A> Scan<T, A>(this IObservable<T> source, A seed, Func<A, T, A> accumulator) => Rx.Scan(source, seed, accumulator);
		public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);
		public static IObservable<T> SkipWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.SkipWhile(source, predicate);
		public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
		public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);
		public static IObservable<T> TakeUntil<T, O>(this IObservable<T> source, IObservable<O> other) => Rx.TakeUntil(source, other);
		public static IObservable<T> SkipUntil<T, O>(this IObservable<T> source, IObservable<O> other) => Rx.SkipUntil(source, other);
		public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);
		public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.FirstAsync(source, predicate);
		public static IObservable<T> FirstOrDefault<T>(this IObservable<T> source) => Rx.FirstOrDefaultAsync(source);
		public static IObservable<T> Last<T>(this IObservable<T> source) => Rx.LastAsync(source);
		public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source);
		public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Rx.StartWith(source, Now, value);
		public static IObservable<T> Repeat<T>(this IObservable<T> source) => Rx.Repeat(source);
		public static IObservable<T> Retry<T>(this IObservable<T> source) => Rx.Retry(source);
		public static IObservable<T> Retry<T>(this IObservable<T> source, int retryCount) => Rx.Retry(source, retryCount);
		public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) => Rx.Switch(sources);
		public static IObservable<T[]> ToArray<T>(this IObservable<T> source) => Rx.ToArray(source);
		public static IObservable<IList<T>> ToList<T>(this IObservable<T> source) => Rx.ToList(source);
		public static IObservable<R> CombineLatest<L, Rt, R>(this IObservable<L> left, IObservable<Rt> right, Func<L, Rt, R> selector) => Rx.CombineLatest(left, right, selector);
		public static IObservable<R> Zip<L, Rt, R>(this IObservable<L> left, IObservable<Rt> right, Func<L, Rt, R> selector) => Rx.Zip(left, right, selector);
		public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Rx.Merge(sources);
		public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] seconds) { var l = new List<IObservable<T>> { first }; l.AddRange(seconds); return Rx.Merge(l); }
		public static IObservable<T> Merge<T>(this IObservable<IObservable<T>> sources) => Rx.Merge(sources);
		public static IObservable<T> Concat<T>(params IObservable<T>[] sources) => Rx.Concat(sources);
		public static IObservable<T> Concat<T>(this IObservable<T> first, params IObservable<T>[] seconds) { var l = new List<IObservable<T>> { first }; l.AddRange(seconds); return Rx.Concat(l); }
		public static IObservable<T[]> WhenAll<T>(params IObservable<T>[] sources) => sources.Length == 0 ? Rx.Return(new T[0], Now) : Rx.Select(Rx.Zip(System.Linq.Enumerable.Select(sources, s => Rx.LastAsync(s))), l => System.Linq.Enumerable.ToArray(l));
		public static IObservable<Unit> WhenAll(params IObservable<Unit>[] sources) => sources.Length == 0 ? Rx.Return(Unit.Default, Now) : Rx.Select(Rx.Select(Rx.Zip(System.Linq.Enumerable.Select(sources, s => Rx.LastAsync(s))), l => System.Linq.Enumerable.ToArray(l)), _ => Unit.Default);
		public static IConnectableObservable<T> Publish<T>(this IObservable<T> source) => new Connectable<T>(Rx.Publish(source));
		public static IObservable<T> RefCount<T>(this IConnectableObservable<T> source) => source is Connectable<T> c ? Rx.RefCount(c.m_Inner) : source;
		public static IObservable<T> Share<T>(this IObservable<T> source) => Rx.RefCount(Rx.Publish(source));

		sealed class Connectable<T> : IConnectableObservable<T>
		{
			internal readonly System.Reactive.Subjects.IConnectableObservable<T> m_Inner;
			public Connectable(System.Reactive.Subjects.IConnectableObservable<T> inner) { m_Inner = inner; }
			public IDisposable Connect() => m_Inner.Connect();
			public IDisposable Subscribe(IObserver<T> observer) => m_Inner.Subscribe(observer);
		}
	}
}
