// Stand-in for the studio library Qingame's Tick: calls registered actions once a second of game
// time and runs coroutines for plain classes, driven by the engine's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Qingame.Utils
{
	public class Tick : MonoBehaviour
	{
		static Tick _instance;
		readonly List<Action> _secondsInvokes = new List<Action>();
		float _elapsed;

		static Tick Instance
		{
			get
			{
				if (!_instance)
				{
					_instance = new GameObject("Tick").AddComponent<Tick>();
				}
				return _instance;
			}
		}

		public static void AddSecondsInvoke(Action action)
		{
			Instance._secondsInvokes.Add(action);
		}

		public static void RemoveSecondsInvoke(Action action)
		{
			Instance._secondsInvokes.Remove(action);
		}

		public static Coroutine StartCoroutineInvoke(IEnumerator routine)
		{
			return Instance.StartCoroutine(routine);
		}

		public static void StopCoroutineInvoke(Coroutine coroutine)
		{
			if (coroutine != null)
			{
				Instance.StopCoroutine(coroutine);
			}
		}

		void Update()
		{
			_elapsed += Time.deltaTime;
			while (_elapsed >= 1f)
			{
				_elapsed -= 1f;
				foreach (Action action in _secondsInvokes.ToArray())
				{
					action();
				}
			}
		}
	}
}
