// Stand-in of the Unity engine: MonoBehaviour with coroutines and Invoke, and the yield
// instructions. Coroutines resume in the frame loop that Host runs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A Coroutine steps its routine and any enumerators that routine yields on a stack, records
	/// what it waits on and the frame it yielded in, and ReadyToResume reports when that wait is
	/// over; Stop removes it from its owner's list.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enabledState;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Messages.Invoke(this, methodName, value);
			IEnumerator routine = result as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + name);
				return null;
			}
			return Host.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.methodName == methodName) c.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.Runs(routine)) c.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) c.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			Host.ScheduleInvoke(this, methodName, time);
		}

	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress is only 0 or 1 here, set by the done flag, unlike Unity, where it climbs as the
		/// operation proceeds.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
	}

	/// <summary>Something a coroutine can wait on until it reports done (WWW, for one).</summary>
	internal interface IPendingOperation
	{
		bool IsDone { get; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeTime;
		internal int waitFrame;
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal bool Runs(IEnumerator routine) { return stack.Count > 0 && stack.ToArray()[stack.Count - 1] == routine; }

		internal void Stop()
		{
			finished = true;
			stack.Clear();
			owner.coroutines.Remove(this);
		}

		internal bool ReadyToResume(bool endOfFrame)
		{
			if (finished) return false;
			object wait = waitingFor;
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (Time.frameCount <= waitFrame) return false;
			if (wait == null) return true;
			if (wait is WaitForSeconds) return Time.time >= resumeTime;
			if (wait is Coroutine) return ((Coroutine)wait).finished;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if (wait is IPendingOperation) return ((IPendingOperation)wait).IsDone;
			return true;
		}

		/// <summary>Runs the routine up to its next yield.</summary>
		internal void Resume()
		{
			while (!finished && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}
				waitingFor = current;
				waitFrame = Time.frameCount;
				if (current is WaitForSeconds) resumeTime = Time.time + ((WaitForSeconds)current).seconds;
				return;
			}
			if (!finished) Stop();
		}
	}
}
