// Stand-in for Unity's MonoBehaviour: message methods (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy) are found by name and called; coroutines are stepped by Frame.Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			Coroutine.running.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine is not null && routine.owner == this)
			{
				routine.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Coroutine.running.ToArray())
			{
				if (ReferenceEquals(c.owner, this))
				{
					c.Stop();
				}
			}
		}

		/// Calls the parameterless method of that name, declared here or in a base class, if any.
		/// A Start that returns an IEnumerator runs as a coroutine.
		internal void Call(string message)
		{
			MethodInfo method = FindMessage(GetType(), message);
			if (method is null)
			{
				return;
			}
			object result;
			try
			{
				result = method.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine is not null)
			{
				StartCoroutine(routine);
			}
		}

		static MethodInfo FindMessage(Type type, string message)
		{
			MethodInfo method;
			if (_messages.TryGetValue((type, message), out method))
			{
				return method;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				method = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
				if (method is not null)
				{
					break;
				}
			}
			_messages[(type, message)] = method;
			return method;
		}
	}
}
