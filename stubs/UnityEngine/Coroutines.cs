// Stand-in for the Unity engine (coroutines and yield instructions): written from callers and Unity's public documentation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	// Resumes once this much game (scaled) time has passed, at the earliest next frame.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	// Resumes at the end of the frame, after LateUpdate.
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A level load in progress (Application.LoadLevelAsync): done when the level is loaded.
	public sealed class AsyncOperation : YieldInstruction
	{
		internal bool Done;
	}

	// A running routine. A yielded IEnumerator runs nested (the routine waits for it), a yielded
	// Coroutine or AsyncOperation is waited for, anything else (null too) waits for the next frame.
	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> All = new List<Coroutine>();

		internal MonoBehaviour Owner;
		internal string MethodName;
		internal bool Done;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		object _wait;
		int _waitFrame;
		float _waitUntil;

		Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { Owner = owner, MethodName = methodName };
			c._stack.Push(routine);
			All.Add(c);
			c.Advance();
			return c;
		}

		void Advance()
		{
			while (!Done && _stack.Count > 0)
			{
				IEnumerator e = _stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					Debug.LogException(ex);
					break;
				}
				if (!more)
				{
					_stack.Pop();
					continue;
				}
				if (e.Current is IEnumerator inner)
				{
					_stack.Push(inner);
					continue;
				}
				_wait = e.Current;
				_waitFrame = Time.frameCount;
				if (_wait is WaitForSeconds w)
					_waitUntil = Time.time + w.Seconds;
				return;
			}
			Done = true;
			All.Remove(this);
		}

		bool Ready(bool endOfFrame)
		{
			if (_wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (_wait is Coroutine c)
				return c.Done;
			if (_wait is AsyncOperation op)
				return op.Done;
			return Time.frameCount > _waitFrame && (!(_wait is WaitForSeconds) || Time.time >= _waitUntil);
		}

		// Resumes the routines whose wait is over: after Update, or (endOfFrame) after LateUpdate.
		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in All.ToArray())
				if (!c.Done && c.Ready(endOfFrame))
					c.Advance();
		}

		internal static void Stop(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in All)
				if (match(c))
					c.Done = true;
			All.RemoveAll(c => c.Done);
		}
	}
}
