// Stand-in for the Unity engine's Coroutine (the engine is not part of this project): a script's IEnumerator that the player steps each frame.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal bool done;
		IEnumerator _routine;
		object _wait;
		int _frame;
		float _until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			_routine = routine;
		}

		/// <summary>Whether what it waits for has come: the end of a frame, its seconds, its download, the coroutine, or else the next frame.</summary>
		internal bool Ready(bool endOfFrame)
		{
			if (_wait is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (_wait is WaitForSeconds)
			{
				return Time.time >= _until - 0.0001f;
			}
			if (_wait is WWW www)
			{
				return www.isDone;
			}
			if (_wait is Coroutine c)
			{
				return c.done;
			}
			return Player.frame > _frame;
		}

		internal void Step()
		{
			_frame = Player.frame;
			try
			{
				if (!_routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Debug.Exception(e);
				return;
			}
			_wait = _routine.Current;
			if (_wait is WaitForSeconds w)
			{
				_until = Time.time + w.seconds;
			}
		}
	}
}
