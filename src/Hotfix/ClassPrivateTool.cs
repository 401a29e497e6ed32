namespace Dalnoro.Hotfix
{
	using System;
	using System.Reflection;

	/// <summary>Reads and writes the private members of the game's classes for the hotfix code.</summary>
	public static class ClassPrivateTool
	{
		const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		static FieldInfo FindField(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, Flags);
				if (field != null)
				{
					return field;
				}
			}
			throw new MissingFieldException(name);
		}

		public static object GetPrivateField(object obj, string name)
		{
			return FindField(obj.GetType(), name).GetValue(obj);
		}

		public static void SetPrivateField(object obj, string name, object value)
		{
			FindField(obj.GetType(), name).SetValue(obj, value);
		}

		/// <summary>Calls the method of that name whose parameter types are those of the arguments, and returns its result.</summary>
		public static object CallPrivateMethod(object obj, string name, object[] args)
		{
			Type[] types = Array.ConvertAll(args, a => a.GetType());
			for (Type type = obj.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, Flags, null, types, null);
				if (method != null)
				{
					try
					{
						return method.Invoke(obj, args);
					}
					catch (TargetInvocationException e)
					{
						System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
				}
			}
			throw new MissingMethodException(name);
		}

		/// <summary>A delegate of that type to the method of that name of the type, bound to target.</summary>
		public static Delegate GetDelegate(Type delegateType, string name, Type type, object target)
		{
			return Delegate.CreateDelegate(delegateType, target, type.GetMethod(name, Flags));
		}
	}
}
