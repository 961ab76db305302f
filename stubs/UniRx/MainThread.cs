// Stands in for UniRx's MainThreadDispatcher and its main-thread scheduler: a hidden GameObject (made lazily, made again
// after StandIn.Engine.Reset destroyed it) whose Update pumps an IScheduler on engine time (Time.time), runs EveryUpdate
// streams and hosts the coroutines of ObservableWWW. Every time-based UniRx operator runs here, on the frame loop, never
// on a thread-pool thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using UnityEngine;

namespace UniRx
{
	public sealed class MainThreadDispatcher : MonoBehaviour
	{
		static MainThreadDispatcher s_Instance;
		internal readonly SortedSet<MainThreadScheduler.Item> m_Queue = new SortedSet<MainThreadScheduler.Item>();
		internal readonly List<Action> m_Updates = new List<Action>();

		public static MainThreadDispatcher Instance
		{
			get
			{
				if (s_Instance == null)
				{
					var go = new GameObject("MainThreadDispatcher") { hideFlags = HideFlags.HideInHierarchy };
					DontDestroyOnLoad(go);
					s_Instance = go.AddComponent<MainThreadDispatcher>();
				}
				return s_Instance;
			}
		}
		public static Coroutine StartCoroutine(IEnumerator routine) => Instance.StartCoroutineOn(routine);
		Coroutine StartCoroutineOn(IEnumerator routine) => base.StartCoroutine(routine);

		internal IDisposable AddUpdate(Action a)
		{
			m_Updates.Add(a);
			return Disposable.Create(() => m_Updates.Remove(a));
		}

		void Update()
		{
			MainThreadScheduler.Instance.Pump(this);
			foreach (var a in m_Updates.ToArray())
			{
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	/// <summary>IScheduler on engine time, pumped by MainThreadDispatcher.Update.</summary>
	internal sealed class MainThreadScheduler : IScheduler
	{
		internal static readonly MainThreadScheduler Instance = new MainThreadScheduler();
		static readonly DateTimeOffset s_Epoch = DateTimeOffset.UtcNow;
		static long s_Seq;

		internal sealed class Item : IComparable<Item>, IDisposable
		{
			public double Due; public long Seq; public Action Run; public bool Cancelled;
			public int CompareTo(Item o) { int c = Due.CompareTo(o.Due); return c != 0 ? c : Seq.CompareTo(o.Seq); }
			public void Dispose() { Cancelled = true; }
		}

		public DateTimeOffset Now => s_Epoch + TimeSpan.FromSeconds(Time.time);

		internal Item Enqueue(TimeSpan due, Action run)
		{
			var item = new Item { Due = Time.time + Math.Max(0, due.TotalSeconds), Seq = ++s_Seq, Run = run };
			MainThreadDispatcher.Instance.m_Queue.Add(item);
			return item;
		}
		/// <summary>Runs every item due by now that was queued before this pump (items queued while pumping wait for the next frame).</summary>
		internal void Pump(MainThreadDispatcher d)
		{
			long last = s_Seq;
			double now = Time.time + 1e-6;
			var due = new List<Item>();
			foreach (var it in d.m_Queue) { if (it.Due > now) break; if (it.Seq <= last) due.Add(it); }
			foreach (var it in due) { d.m_Queue.Remove(it); if (!it.Cancelled) Safe(it.Run); }
		}
		static void Safe(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

		public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) => Schedule(state, TimeSpan.Zero, action);
		public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) => Schedule(state, dueTime - Now, action);
		public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
		{
			IDisposable inner = null;
			var item = Enqueue(dueTime, () => inner = action(this, state));
			return Disposable.Create(() => { item.Dispose(); inner?.Dispose(); });
		}
	}
}
