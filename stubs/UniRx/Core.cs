// Stands in for UniRx's core types: Unit (a class, written from its callers: the game passes null for it),
// Tuple of six (MapCalculator.GetWordmapInfo), Subject, ReactiveProperty (replays its value on Subscribe), IConnectableObservable, CompositeDisposable, Disposable, and Subscribe(...) /
// AddTo(...) extensions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UniRx
{
	[Serializable]
	public sealed class Unit
	{
		public static Unit Default { get; } = new Unit();
		public override bool Equals(object obj) => obj is Unit;
		public override int GetHashCode() => 0;
		public override string ToString() => "()";
	}

	public static class Tuple
	{
		public static Tuple<T1, T2, T3, T4, T5, T6> Create<T1, T2, T3, T4, T5, T6>(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6)
			=> new Tuple<T1, T2, T3, T4, T5, T6>(item1, item2, item3, item4, item5, item6);
	}

	/// <summary>
	/// Declares no Equals, so two tuples with equal items still compare unequal, unlike UniRx's
	/// Tuple, which compares item by item.
	/// </summary>
	public class Tuple<T1, T2, T3, T4, T5, T6>
	{
		public readonly T1 Item1; public readonly T2 Item2; public readonly T3 Item3;
		public readonly T4 Item4; public readonly T5 Item5; public readonly T6 Item6;
		public Tuple(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6)
		{ Item1 = item1; Item2 = item2; Item3 = item3; Item4 = item4; Item5 = item5; Item6 = item6; }
	}

	public interface IConnectableObservable<T> : IObservable<T> { IDisposable Connect(); }

	public static class Disposable
	{
		public static readonly IDisposable Empty = new AnonymousDisposable(null);
		public static IDisposable Create(Action disposeAction) => new AnonymousDisposable(disposeAction);
		sealed class AnonymousDisposable : IDisposable
		{
			Action m_Action;
			public AnonymousDisposable(Action a) { m_Action = a; }
			public void Dispose() { var a = m_Action; m_Action = null; a?.Invoke(); }
		}
	}

	public sealed class CompositeDisposable : IDisposable
	{
		readonly List<IDisposable> m_Items = new List<IDisposable>();
		bool m_Disposed;
		/// <summary>
		/// Add(null) goes unchecked here. After Dispose the null throws NullReferenceException at
		/// once; before Dispose it is stored and Dispose throws on it later. UniRx's
		/// CompositeDisposable throws ArgumentNullException in Add instead.
		/// </summary>
		public void Add(IDisposable item) { if (m_Disposed) item.Dispose(); else m_Items.Add(item); }
		public void Dispose() { if (m_Disposed) return; m_Disposed = true; foreach (var d in m_Items) d.Dispose(); m_Items.Clear(); }
	}

	public sealed class Subject<T> : IObserver<T>, IObservable<T>
	{
		List<IObserver<T>> m_Observers = new List<IObserver<T>>();
		bool m_Stopped;
		Exception m_Error;
		public void OnNext(T value) { if (m_Stopped) return; foreach (var o in m_Observers.ToArray()) o.OnNext(value); }
		/// <summary>
		/// OnError(null) is accepted and stored, so later subscribers get OnCompleted instead of an
		/// error; UniRx's Subject throws ArgumentNullException for a null error.
		/// </summary>
		public void OnError(Exception error)
		{
			if (m_Stopped) return;
			m_Stopped = true; m_Error = error;
			var os = m_Observers.ToArray(); m_Observers.Clear();
			foreach (var o in os) o.OnError(error);
		}
		public void OnCompleted()
		{
			if (m_Stopped) return;
			m_Stopped = true;
			var os = m_Observers.ToArray(); m_Observers.Clear();
			foreach (var o in os) o.OnCompleted();
		}
		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (m_Stopped) { if (m_Error != null) observer.OnError(m_Error); else observer.OnCompleted(); return Disposable.Empty; }
			m_Observers.Add(observer);
			return Disposable.Create(() => m_Observers.Remove(observer));
		}
	}

	/// <summary>A value with change notification; Subscribe pushes the current value first, Value's setter notifies on change only.</summary>
	[Serializable]
	public class ReactiveProperty<T> : IObservable<T>
	{
		[SerializeField] T value;
		[NonSerialized] Subject<T> m_Publisher;
		/// <summary>
		/// No Dispose here, so subscribers are never completed; UniRx's ReactiveProperty sends
		/// OnCompleted to them when it is disposed.
		/// </summary>
		protected virtual IEqualityComparer<T> EqualityComparer => EqualityComparer<T>.Default;

		public ReactiveProperty() : this(default(T)) { }
		public ReactiveProperty(T initialValue) { value = initialValue; }

		public T Value
		{
			get => value;
			set
			{
				if (EqualityComparer.Equals(this.value, value)) return;
				SetValue(value);
				m_Publisher?.OnNext(this.value);
			}
		}
		protected virtual void SetValue(T v) { value = v; }
		public void SetValueAndForceNotify(T v) { SetValue(v); m_Publisher?.OnNext(value); }
		public IDisposable Subscribe(IObserver<T> observer)
		{
			var p = m_Publisher ??= new Subject<T>();
			var s = p.Subscribe(observer);
			observer.OnNext(value);
			return s;
		}
		public override string ToString() => value == null ? "(null)" : value.ToString();
	}

	internal sealed class AnonymousObserver<T> : IObserver<T>
	{
		readonly Action<T> m_OnNext; readonly Action<Exception> m_OnError; readonly Action m_OnCompleted;
		bool m_Stopped;
		public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted) { m_OnNext = onNext; m_OnError = onError; m_OnCompleted = onCompleted; }
		public void OnNext(T value) { if (!m_Stopped) m_OnNext(value); }
		public void OnError(Exception error) { if (m_Stopped) return; m_Stopped = true; m_OnError(error); }
		public void OnCompleted() { if (m_Stopped) return; m_Stopped = true; m_OnCompleted(); }
	}

	public static class ObservableExtensions
	{
		static readonly Action<Exception> Throw = e => System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
		static readonly Action Nop = () => { };
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new AnonymousObserver<T>(onNext, Throw, Nop));
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) => source.Subscribe(new AnonymousObserver<T>(onNext, onError, Nop));
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) => source.Subscribe(new AnonymousObserver<T>(onNext, onError, onCompleted));
	}

	public static class DisposableExtensions
	{
		/// <summary>Disposes when gameObject is destroyed (at once if it is already gone).</summary>
		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
		{
			if (gameObject == null) { disposable.Dispose(); return disposable; }
			Triggers.ObservableDestroyTrigger.GetOrAdd(gameObject).AddDisposableOnDestroy(disposable);
			return disposable;
		}
		public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
		{
			if (gameObjectComponent == null) { disposable.Dispose(); return disposable; }
			return AddTo(disposable, gameObjectComponent.gameObject);
		}
	}
}
