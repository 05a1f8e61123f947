// Stand-in for Unity's coroutine scheduler and yield instructions (null, WaitForSeconds, WaitForEndOfFrame, nested, AsyncOperation, custom).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => predicate();
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}

	internal static class Coroutines
	{
		internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { routine = routine, owner = mb };
			c.stack.Push(routine);
			mb.coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in mb.coroutines.ToArray())
				if (match(c)) { c.done = true; mb.coroutines.Remove(c); }
		}

		static void Step(Coroutine c)
		{
			c.waitFor = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Finish(c); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
				c.frame = Time.frameCount;
				c.waitFor = y is WaitForSeconds w ? (object)(Time.time + w.seconds) : y;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			c.owner.coroutines.Remove(c);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.waitFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.frame >= Time.frameCount) return false;
			if (w is float until) return Time.time >= until;
			if (w is Coroutine other) return other.done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
			return true;
		}

		internal static void Resume(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in Lifecycle.Behaviours())
			{
				if (mb.destroyed || mb.coroutines.Count == 0) continue;
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (!c.done && Ready(c, endOfFrame)) Step(c);
			}
		}
	}
}
