// Stands in for Unity's coroutine scheduler and yield instructions: Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation.
// StartCoroutine runs to the first yield at once; null resumes next frame after Update; WaitForSeconds on engine time;
// a nested IEnumerator or Coroutine resumes its waiter when it ends; WWW/CustomYieldInstruction/AsyncOperation are polled.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Poll, Child }
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done, m_Implicit;
		internal Wait m_Wait;
		internal int m_YieldFrame;
		internal long m_YieldSeq;
		internal float m_ResumeTime;
		internal object m_PollOn;
		internal Coroutine m_Child;
		internal List<Coroutine> m_Waiters;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	/// <summary>
	/// Lacks the progress, priority, allowSceneActivation and completed members of Unity's
	/// AsyncOperation.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Done from creation unless this stub's own code clears it; in Unity an operation finishes
		/// over later frames.
		/// </summary>
		internal bool m_Done = true;
		public bool isDone => m_Done;
	}

	internal static partial class Runtime
	{
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static long s_YieldSeq;

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (!owner.IsAlive || !owner.m_GameObject.ActiveInScene)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			return Start(owner, routine, false);
		}
		static Coroutine Start(MonoBehaviour owner, IEnumerator routine, bool isImplicit)
		{
			var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Implicit = isImplicit };
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			for (int guard = 0; ; guard++)
			{
				if (c.m_Done) return;
				bool more;
				try { more = c.m_Routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(c, false); return; }
				if (c.m_Done) return;
				if (!more) { Finish(c, true); return; }
				var y = c.m_Routine.Current;
				c.m_YieldFrame = Time.s_FrameCount;
				c.m_YieldSeq = ++s_YieldSeq;
				c.m_Child = null; c.m_PollOn = null;
				switch (y)
				{
					case WaitForSeconds w: c.m_Wait = Coroutine.Wait.Seconds; c.m_ResumeTime = Time.s_Time + w.m_Seconds; return;
					case WaitForEndOfFrame _: c.m_Wait = Coroutine.Wait.EndOfFrame; return;
					case Coroutine child:
						if (child.m_Done) { if (guard < 10000) continue; c.m_Wait = Coroutine.Wait.Frame; return; }
						c.m_Wait = Coroutine.Wait.Child; c.m_Child = child; (child.m_Waiters ??= new List<Coroutine>()).Add(c); return;
					case CustomYieldInstruction cy:
						if (!cy.keepWaiting && !(cy is WWW)) { if (guard < 10000) continue; }
						c.m_Wait = Coroutine.Wait.Poll; c.m_PollOn = cy; return;
					case AsyncOperation ao: c.m_Wait = Coroutine.Wait.Poll; c.m_PollOn = ao; return;
					case IEnumerator nested:
						{
							var child2 = Start(c.m_Owner, nested, true);
							if (child2.m_Done) { if (guard < 10000) continue; c.m_Wait = Coroutine.Wait.Frame; return; }
							c.m_Wait = Coroutine.Wait.Child; c.m_Child = child2; (child2.m_Waiters ??= new List<Coroutine>()).Add(c); return;
						}
					default: c.m_Wait = Coroutine.Wait.Frame; return;
				}
			}
		}
		static void Finish(Coroutine c, bool completed)
		{
			if (c.m_Done) return;
			c.m_Done = true;
			s_Coroutines.Remove(c);
			if (c.m_Child != null && c.m_Child.m_Implicit) Finish(c.m_Child, false);
			if (!completed || c.m_Waiters == null) return;
			var waiters = c.m_Waiters.ToArray();
			c.m_Waiters = null;
			foreach (var w in waiters) if (!w.m_Done && w.m_Child == c) Step(w);
		}
		static bool Ready(Coroutine c, bool endOfFrame, long phaseSeq)
		{
			switch (c.m_Wait)
			{
				case Coroutine.Wait.EndOfFrame: return endOfFrame && c.m_YieldSeq <= phaseSeq;
				case Coroutine.Wait.Child: return false;
				default:
					if (endOfFrame || c.m_YieldFrame >= Time.s_FrameCount) return false;
					if (c.m_Wait == Coroutine.Wait.Seconds) return Time.s_Time >= c.m_ResumeTime;
					if (c.m_Wait == Coroutine.Wait.Poll)
						return c.m_PollOn is CustomYieldInstruction cy ? !cy.keepWaiting : c.m_PollOn is AsyncOperation ao ? ao.isDone : true;
					return true;
			}
		}
		static void RunCoroutines(bool endOfFrame)
		{
			long phaseSeq = s_YieldSeq;
			foreach (var c in s_Coroutines.ToArray())
			{
				if (c.m_Done || !Ready(c, endOfFrame, phaseSeq)) continue;
				Step(c);
			}
		}
		internal static void StopCoroutine(MonoBehaviour owner, Coroutine c)
		{
			if (c == null || c.m_Owner != owner) return;
			Finish(c, false);
		}
		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (var c in s_Coroutines.ToArray()) if (c.m_Owner == owner) Finish(c, false);
		}
	}
}
