// Stands in for UnityEngine.Events: UnityAction delegates and UnityEvent / UnityEvent<T0..T2> with runtime listeners
// (AddListener, RemoveListener, RemoveAllListeners, Invoke). Persistent (inspector) listeners do not exist here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] internal readonly List<Delegate> m_Listeners = new List<Delegate>();
		internal void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }
		internal void Remove(Delegate d) { int i = m_Listeners.LastIndexOf(d); if (i >= 0) m_Listeners.RemoveAt(i); }
		internal Delegate[] Snapshot() => m_Listeners.ToArray();
		public void RemoveAllListeners() => m_Listeners.Clear();
		public int GetPersistentEventCount() => 0;
		public override string ToString() => base.ToString() + " " + GetType().FullName;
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

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public UnityEvent() { }
		public void AddListener(UnityAction<T0, T1> call) => Add(call);
		public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Snapshot()) a(arg0, arg1); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public UnityEvent() { }
		public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
		public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> a in Snapshot()) a(arg0, arg1, arg2); }
	}
}
