// Stands in for UnityEngine.EventSystems: the pointer/drag handler interfaces, BaseEventData/PointerEventData, EventSystem
// (off while the game locks the input), ExecuteEvents (Execute on a GameObject's enabled handlers, with the handler
// statics a tap uses) and UIBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public Vector2 delta { get; }
		public bool dragging { get; }
		/// <summary>The camera of the pressed canvas; here the main camera.</summary>
		public Camera pressEventCamera => Camera.main;
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		protected override void Awake() { s_Systems.Add(this); }
		/// <summary>False while every EventSystem there is is switched off (the game's InputManager deactivates it while input
		/// is locked): a tap then reaches nothing, as in Unity.</summary>
		internal static bool InputOn { get { s_Systems.RemoveAll(s => s == null); return s_Systems.Count == 0 || s_Systems.Exists(s => s.isActiveAndEnabled); } }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit((PointerEventData)d);
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);

		static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
		{
			var l = new List<T>();
			if (target == null || !target.activeInHierarchy) return l;
			foreach (var c in target.m_Components.ToArray())
				if (!c.m_Destroyed && c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) l.Add(h);
			return l;
		}

		/// <summary>Calls functor on every enabled component of target implementing T; true if there was one.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			var hs = Handlers<T>(target);
			foreach (var h in hs)
			{
				try { functor(h, eventData); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return hs.Count > 0;
		}
	}
}
