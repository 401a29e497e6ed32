// Stand-in for Unity's Coroutine: an IEnumerator stepped once when started and then by Frame.Run.
// yield return null waits a frame, a WaitForSeconds waits for that much Time, a Coroutine waits for it to end.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Coroutine
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal readonly MonoBehaviour owner;
		readonly IEnumerator _routine;
		object _wait;
		int _waitFrame;
		float _resumeAt;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			_routine = routine;
		}

		internal void Step()
		{
			bool more;
			try
			{
				more = _routine.MoveNext();
			}
			catch
			{
				Stop();
				throw;
			}
			if (!more)
			{
				Stop();
				return;
			}
			_wait = _routine.Current;
			_waitFrame = Time.frameCount;
			WaitForSeconds seconds = _wait as WaitForSeconds;
			if (seconds is not null)
			{
				_resumeAt = Time.time + seconds.seconds;
			}
		}

		bool Ready()
		{
			if (Time.frameCount <= _waitFrame)
			{
				return false;
			}
			if (_wait is WaitForSeconds)
			{
				return Time.time + 1e-4f >= _resumeAt;
			}
			Coroutine other = _wait as Coroutine;
			if (other is not null)
			{
				return other.done;
			}
			return true;
		}

		internal void Stop()
		{
			done = true;
			running.Remove(this);
		}

		/// Steps each running coroutine that is ready; one whose MonoBehaviour is destroyed or
		/// whose object is inactive stops.
		internal static void StepAll()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done)
				{
					continue;
				}
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.Stop();
					continue;
				}
				if (c.Ready())
				{
					c.Step();
				}
			}
		}
	}
}
