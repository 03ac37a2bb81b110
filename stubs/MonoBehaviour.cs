// Stand-in for the Unity engine (UnityEngine.MonoBehaviour, Coroutine, YieldInstruction, WaitForSeconds): coroutines and Invoke by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Runs the routine now up to its first yield; then once a frame after Update while it waits.
		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			if (m == null) throw new MissingMethodException(GetType().Name, methodName);
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Begin(routine, methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (destroyed || !gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine, methodName);
			Scheduler.coroutines.Add(co);
			co.Advance();
			return co;
		}

		/// <summary>
		/// Only the by-name overload exists here; Unity also has StopCoroutine taking the
		/// IEnumerator or the Coroutine that StartCoroutine returned.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Scheduler.coroutines)
				if (co.owner == this && co.methodName == methodName) co.done = true;
		}

		public void StopAllCoroutines() { Scheduler.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		// A repeating call fires at most once a frame.
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Scheduler.invokes.Add(new Invocation { owner = this, methodName = methodName, at = Time.now + time, rate = repeatRate });
		}

		public void CancelInvoke() { Scheduler.CancelInvokes(this, null); }

		public void CancelInvoke(string methodName) { Scheduler.CancelInvokes(this, methodName); }

		public bool IsInvoking(string methodName)
		{
			foreach (Invocation i in Scheduler.invokes)
				if (i.owner == this && !i.cancelled && i.methodName == methodName) return true;
			return false;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running routine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		int yieldFrame;
		double resumeAt;
		Coroutine waitCoroutine;
		AsyncOperation waitOperation;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}

		// Ready on a later frame than the yield, once the wait is over.
		internal bool Ready
		{
			get
			{
				return Time.frame > yieldFrame && Time.now + Time.Epsilon >= resumeAt
					&& (waitCoroutine == null || waitCoroutine.done)
					&& (waitOperation == null || waitOperation.isDone);
			}
		}

		internal void Advance()
		{
			while (stack.Count > 0 && !done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Engine.Report(e, owner.GetType().Name + "." + (methodName ?? "coroutine"));
					done = true;
					return;
				}
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null) { stack.Push(nested); continue; }
				WaitForSeconds wait = yielded as WaitForSeconds;
				resumeAt = wait != null ? Time.now + wait.seconds : 0;
				waitCoroutine = yielded as Coroutine;
				waitOperation = yielded as AsyncOperation;
				yieldFrame = Time.frame;
				return;
			}
			done = true;
		}
	}

	sealed class Invocation
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal double at;
		internal float rate;   // below 0: once
		internal bool cancelled;
	}

	// The coroutines and pending invokes of every behaviour, run once a frame after Update.
	static class Scheduler
	{
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		internal static void Run()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed) { co.done = true; continue; }
				if (co.Ready) co.Advance();
			}
			coroutines.RemoveAll(co => co.done);

			foreach (Invocation i in invokes.ToArray())
			{
				if (i.cancelled || i.owner.destroyed || Time.now + Time.Epsilon < i.at) continue;
				if (i.rate < 0f) i.cancelled = true;
				else i.at = i.rate > 0f ? i.at + i.rate : Time.now;
				MethodInfo m = Messages.Find(i.owner.GetType(), i.methodName, 0);
				if (m == null)
				{
					Debug.Log("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
					i.cancelled = true;
					continue;
				}
				Messages.Call(i.owner, m, null);
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner) co.done = true;
		}

		internal static void CancelInvokes(MonoBehaviour owner, string methodName)
		{
			foreach (Invocation i in invokes)
				if (i.owner == owner && (methodName == null || i.methodName == methodName)) i.cancelled = true;
		}

		internal static void Clear()
		{
			coroutines.Clear();
			invokes.Clear();
		}
	}
}
