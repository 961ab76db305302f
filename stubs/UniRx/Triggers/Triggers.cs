// Stands in for UniRx.Triggers: ObservableDestroyTrigger (OnDestroyAsObservable, AddTo), ObservableUpdateTrigger
// (UpdateAsObservable), ObservableEventTrigger (the pointer-up and drag handler streams) and the extension methods on
// Component/GameObject that add them.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
	public abstract class ObservableTriggerBase : MonoBehaviour
	{
		internal static T GetOrAdd<T>(GameObject go) where T : Component => go.FindComponent(typeof(T)) as T ?? go.AddComponent<T>();
	}

	/// <summary>Tells of its GameObject's destruction (even when the object was never active) and disposes what was added to it.</summary>
	[DisallowMultipleComponent]
	public class ObservableDestroyTrigger : ObservableTriggerBase, IDestroyHook
	{
		bool m_Called;
		Subject<Unit> m_OnDestroy;
		CompositeDisposable m_Disposables;
		internal static ObservableDestroyTrigger GetOrAdd(GameObject go) => GetOrAdd<ObservableDestroyTrigger>(go);
		void IDestroyHook.OnEngineDestroy()
		{
			if (m_Called) return;
			m_Called = true;
			m_Disposables?.Dispose();
			var s = m_OnDestroy; m_OnDestroy = null;
			if (s != null) { s.OnNext(Unit.Default); s.OnCompleted(); }
		}
		public void AddDisposableOnDestroy(IDisposable disposable)
		{
			if (m_Called) { disposable.Dispose(); return; }
			(m_Disposables ??= new CompositeDisposable()).Add(disposable);
		}
		public IObservable<Unit> OnDestroyAsObservable()
		{
			if (this == null || m_Called) return Observable.Return(Unit.Default);
			return m_OnDestroy ??= new Subject<Unit>();
		}
	}

	[DisallowMultipleComponent]
	public class ObservableUpdateTrigger : ObservableTriggerBase, IDestroyHook
	{
		Subject<Unit> m_Update;
		void Update() => m_Update?.OnNext(Unit.Default);
		public IObservable<Unit> UpdateAsObservable() => m_Update ??= new Subject<Unit>();
		void IDestroyHook.OnEngineDestroy() => m_Update?.OnCompleted();
	}

	/// <summary>Pointer-up and drag handler streams (UniRx's ObservableEventTrigger).</summary>
	[DisallowMultipleComponent]
	public class ObservableEventTrigger : ObservableTriggerBase, IDestroyHook, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// Only these four events are handled; UniRx's ObservableEventTrigger implements the other
		/// EventSystems handler interfaces (pointer down, click, scroll and more) as well.
		/// </summary>
		Subject<PointerEventData> m_Up, m_BeginDrag, m_Drag, m_EndDrag;
		void IPointerUpHandler.OnPointerUp(PointerEventData e) => m_Up?.OnNext(e);
		void IBeginDragHandler.OnBeginDrag(PointerEventData e) => m_BeginDrag?.OnNext(e);
		void IDragHandler.OnDrag(PointerEventData e) => m_Drag?.OnNext(e);
		void IEndDragHandler.OnEndDrag(PointerEventData e) => m_EndDrag?.OnNext(e);
		public IObservable<PointerEventData> OnPointerUpAsObservable() => m_Up ??= new Subject<PointerEventData>();
		public IObservable<PointerEventData> OnBeginDragAsObservable() => m_BeginDrag ??= new Subject<PointerEventData>();
		public IObservable<PointerEventData> OnDragAsObservable() => m_Drag ??= new Subject<PointerEventData>();
		public IObservable<PointerEventData> OnEndDragAsObservable() => m_EndDrag ??= new Subject<PointerEventData>();
		void IDestroyHook.OnEngineDestroy()
		{
			foreach (var s in new[] { m_Up, m_BeginDrag, m_Drag, m_EndDrag }) s?.OnCompleted();
		}
	}

	public static class ObservableTriggerExtensions
	{
		public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
			=> gameObject == null ? Observable.Return(Unit.Default) : ObservableDestroyTrigger.GetOrAdd(gameObject).OnDestroyAsObservable();
		public static IObservable<Unit> OnDestroyAsObservable(this Component component)
			=> component == null ? Observable.Return(Unit.Default) : OnDestroyAsObservable(component.gameObject);
		public static IObservable<Unit> UpdateAsObservable(this Component component)
			=> component == null ? Observable.Empty<Unit>() : ObservableTriggerBase.GetOrAdd<ObservableUpdateTrigger>(component.gameObject).UpdateAsObservable();
		static ObservableEventTrigger Events(Component c) => ObservableTriggerBase.GetOrAdd<ObservableEventTrigger>(c.gameObject);
		public static IObservable<PointerEventData> OnBeginDragAsObservable(this Component component) => component == null ? Observable.Empty<PointerEventData>() : Events(component).OnBeginDragAsObservable();
		public static IObservable<PointerEventData> OnDragAsObservable(this Component component) => component == null ? Observable.Empty<PointerEventData>() : Events(component).OnDragAsObservable();
		public static IObservable<PointerEventData> OnEndDragAsObservable(this Component component) => component == null ? Observable.Empty<PointerEventData>() : Events(component).OnEndDragAsObservable();
	}
}
