// Stands in for UniRx's core types: Unit (a class, as in the old UniRx the game was written against: it passes null),
// ISubject/Subject, IReadOnlyReactiveProperty/ReactiveProperty (replays its value on Subscribe), IConnectableObservable,
// ICancelable, CompositeDisposable, Disposable, and Subscribe(...) / AddTo(...) extensions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UniRx
{
	[Serializable]
	public sealed class Unit : IEquatable<Unit>
	{
		public static Unit Default { get; } = new Unit();
		public bool Equals(Unit other) => true;
		public override bool Equals(object obj) => obj is Unit;
		public override int GetHashCode() => 0;
		public override string ToString() => "()";
	}

	public interface ICancelable : IDisposable { bool IsDisposed { get; } }
	public interface IOptimizedObservable<T> : IObservable<T> { }
	public interface ISubject<TSource, TResult> : IObserver<TSource>, IObservable<TResult> { }
	public interface ISubject<T> : ISubject<T, T>, IObserver<T>, IObservable<T> { }
	public interface IConnectableObservable<T> : IObservable<T> { IDisposable Connect(); }

	public static class Disposable
	{
		public static readonly IDisposable Empty = new AnonymousDisposable(null);
		public static IDisposable Create(Action disposeAction) => new AnonymousDisposable(disposeAction);
		sealed class AnonymousDisposable : ICancelable
		{
			Action m_Action;
			public AnonymousDisposable(Action a) { m_Action = a; }
			public bool IsDisposed { get; private set; }
			public void Dispose() { if (IsDisposed) return; IsDisposed = true; var a = m_Action; m_Action = null; a?.Invoke(); }
		}
	}

	public sealed class CompositeDisposable : ICollection<IDisposable>, ICancelable
	{
		readonly List<IDisposable> m_Items = new List<IDisposable>();
		public CompositeDisposable() { }
		public CompositeDisposable(params IDisposable[] disposables) { m_Items.AddRange(disposables); }
		public CompositeDisposable(IEnumerable<IDisposable> disposables) { m_Items.AddRange(disposables); }
		public bool IsDisposed { get; private set; }
		public int Count => m_Items.Count;
		public bool IsReadOnly => false;
		public void Add(IDisposable item)
		{
			if (item == null) throw new ArgumentNullException(nameof(item));
			if (IsDisposed) item.Dispose(); else m_Items.Add(item);
		}
		public bool Remove(IDisposable item) { if (item == null || !m_Items.Remove(item)) return false; item.Dispose(); return true; }
		public void Clear() { var a = m_Items.ToArray(); m_Items.Clear(); foreach (var d in a) d.Dispose(); }
		public void Dispose() { if (IsDisposed) return; IsDisposed = true; Clear(); }
		public bool Contains(IDisposable item) => m_Items.Contains(item);
		public void CopyTo(IDisposable[] array, int arrayIndex) => m_Items.CopyTo(array, arrayIndex);
		public IEnumerator<IDisposable> GetEnumerator() => m_Items.ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public sealed class Subject<T> : ISubject<T>, IDisposable
	{
		List<IObserver<T>> m_Observers = new List<IObserver<T>>();
		bool m_Stopped, m_Disposed;
		Exception m_Error;
		public bool HasObservers => m_Observers.Count > 0;
		public void OnNext(T value) { if (m_Stopped) return; foreach (var o in m_Observers.ToArray()) o.OnNext(value); }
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
			if (observer == null) throw new ArgumentNullException(nameof(observer));
			if (m_Disposed) throw new ObjectDisposedException("Subject");
			if (m_Stopped) { if (m_Error != null) observer.OnError(m_Error); else observer.OnCompleted(); return Disposable.Empty; }
			m_Observers.Add(observer);
			return Disposable.Create(() => m_Observers.Remove(observer));
		}
		public void Dispose() { m_Disposed = true; m_Observers.Clear(); }
	}

	public interface IReadOnlyReactiveProperty<T> : IObservable<T>
	{
		T Value { get; }
		bool HasValue { get; }
	}

	public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
	{
		new T Value { get; set; }
	}

	/// <summary>A value with change notification; Subscribe pushes the current value first, Value's setter notifies on change only.</summary>
	[Serializable]
	public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
	{
		[SerializeField] T value;
		[NonSerialized] Subject<T> m_Publisher;
		[NonSerialized] bool m_Disposed;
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
		public bool HasValue => true;
		protected virtual void SetValue(T v) { value = v; }
		public void SetValueAndNotify(T v) => SetValueAndForceNotify(v);
		public void SetValueAndForceNotify(T v) { SetValue(v); m_Publisher?.OnNext(value); }
		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (m_Disposed) { observer.OnCompleted(); return Disposable.Empty; }
			var p = m_Publisher ??= new Subject<T>();
			var s = p.Subscribe(observer);
			observer.OnNext(value);
			return s;
		}
		public void Dispose() { if (m_Disposed) return; m_Disposed = true; var p = m_Publisher; m_Publisher = null; p?.OnCompleted(); }
		public override string ToString() => value == null ? "(null)" : value.ToString();
	}

	public class ReadOnlyReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
	{
		readonly ReactiveProperty<T> m_Inner;
		readonly IDisposable m_Source;
		public ReadOnlyReactiveProperty(IObservable<T> source) : this(source, default(T)) { }
		public ReadOnlyReactiveProperty(IObservable<T> source, T initialValue)
		{
			m_Inner = new ReactiveProperty<T>(initialValue);
			m_Source = source.Subscribe(new AnonymousObserver<T>(v => m_Inner.Value = v, e => { }, () => { }));
		}
		public T Value => m_Inner.Value;
		public bool HasValue => true;
		public IDisposable Subscribe(IObserver<T> observer) => m_Inner.Subscribe(observer);
		public void Dispose() { m_Source.Dispose(); m_Inner.Dispose(); }
		public override string ToString() => m_Inner.ToString();
	}

	public static class ReactivePropertyExtensions
	{
		public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source) => ToReactiveProperty(source, default(T));
		public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source, T initialValue)
		{
			var rp = new ReactiveProperty<T>(initialValue);
			source.Subscribe(new AnonymousObserver<T>(v => rp.Value = v, e => { }, () => { }));
			return rp;
		}
		public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source) => new ReadOnlyReactiveProperty<T>(source);
		public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source, T initialValue) => new ReadOnlyReactiveProperty<T>(source, initialValue);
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
		public static IDisposable Subscribe<T>(this IObservable<T> source) => source.Subscribe(new AnonymousObserver<T>(_ => { }, Throw, Nop));
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new AnonymousObserver<T>(onNext, Throw, Nop));
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) => source.Subscribe(new AnonymousObserver<T>(onNext, onError, Nop));
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) => source.Subscribe(new AnonymousObserver<T>(onNext, Throw, onCompleted));
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) => source.Subscribe(new AnonymousObserver<T>(onNext, onError, onCompleted));
	}

	public static class DisposableExtensions
	{
		public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
		{
			container.Add(disposable);
			return disposable;
		}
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
