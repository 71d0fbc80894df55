// Stand-in for Unity's coroutine types (engine outside code): Coroutine, the yield instructions
// and AsyncOperation. The Engine's frame loop checks them once a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSecondsRealtime(float time)
		{
			seconds = time;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return predicate(); }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		int waitingSinceFrame;
		float resumeAt;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
		}

		internal bool WaitsForEndOfFrame
		{
			get { return waitingFor is WaitForEndOfFrame; }
		}

		internal bool WaitsForFixedUpdate
		{
			get { return waitingFor is WaitForFixedUpdate; }
		}

		/// <summary>Whether what it waits for has come, in the coroutine phase of a frame.</summary>
		internal bool IsReady()
		{
			object wait = waitingFor;
			if (Time.frameCount <= waitingSinceFrame && !(wait is WaitForEndOfFrame))
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.time >= resumeAt;
			}
			if (wait is WaitForSecondsRealtime)
			{
				return Time.realtimeSinceStartup >= resumeAt;
			}
			if (wait is Coroutine)
			{
				return ((Coroutine)wait).done;
			}
			if (wait is AsyncOperation)
			{
				return ((AsyncOperation)wait).isDone;
			}
			if (wait is CustomYieldInstruction)
			{
				return !((CustomYieldInstruction)wait).keepWaiting;
			}
			// A WaitForFixedUpdate also ends up here, so it resumes after Update on a later frame,
			// while Unity resumes it right after the fixed-step calls.
			return true;
		}

		/// <summary>Runs the routine up to its next yield.</summary>
		internal void Step()
		{
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator && !(yielded is CustomYieldInstruction))
				{
					stack.Push((IEnumerator)yielded);
					continue;
				}
				waitingFor = yielded;
				waitingSinceFrame = Time.frameCount;
				if (yielded is WaitForSeconds)
				{
					resumeAt = Time.time + ((WaitForSeconds)yielded).seconds;
				}
				else if (yielded is WaitForSecondsRealtime)
				{
					resumeAt = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)yielded).seconds;
				}
				return;
			}
			done = true;
		}
	}
}
