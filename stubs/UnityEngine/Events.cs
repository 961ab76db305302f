// Stands in for UnityEngine.Events: UnityAction delegates and UnityEvent / UnityEvent<T0> with runtime listeners
// (AddListener, RemoveListener, Invoke). Persistent (inspector) listeners do not exist here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal readonly List<Delegate> m_Listeners = new List<Delegate>();
		internal void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }
		/// <summary>
		/// Removes only the last matching listener, while Unity's RemoveListener removes every
		/// runtime listener with the same target and method.
		/// </summary>
		internal void Remove(Delegate d) { int i = m_Listeners.LastIndexOf(d); if (i >= 0) m_Listeners.RemoveAt(i); }
		internal Delegate[] Snapshot() => m_Listeners.ToArray();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public UnityEvent() { }
		public void AddListener(UnityAction call) => Add(call);
		public void RemoveListener(UnityAction call) => Remove(call);
		public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public UnityEvent() { }
		public void AddListener(UnityAction<T0> call) => Add(call);
		public void RemoveListener(UnityAction<T0> call) => Remove(call);
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
	}
}
