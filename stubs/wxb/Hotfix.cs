// Stand-in for the wxb hotfix framework: installs the [ReplaceFunction] methods in place of the
// game's methods and gives each __Hotfix_<Name> field the original method to call back.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace wxb
{
	public class Hotfix
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;

		static readonly Dictionary<MethodBase, MethodInfo> replacements = new Dictionary<MethodBase, MethodInfo>();
		[ThreadStatic] static MethodBase bypass;

		readonly MethodInfo original;

		Hotfix(MethodInfo original)
		{
			this.original = original;
		}

		/// <summary>Runs the original method: the instance first (null for a static method), then its arguments.</summary>
		public object Invoke(params object[] args)
		{
			object[] rest = new object[original.GetParameters().Length];
			Array.Copy(args, 1, rest, 0, rest.Length);
			bypass = original;
			try
			{
				return original.Invoke(args[0], rest);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			finally
			{
				bypass = null;
			}
		}

		/// <summary>
		/// Installs every [ReplaceType] class of the assembly: its [ReplaceFunction] methods replace the
		/// target's methods of the same name, and its __Hotfix_ fields get the originals.
		/// </summary>
		public static void Install(Assembly assembly)
		{
			foreach (Type hot in assembly.GetTypes())
			{
				ReplaceTypeAttribute attr = hot.GetCustomAttribute<ReplaceTypeAttribute>();
				if (attr == null)
				{
					continue;
				}
				foreach (MethodInfo m in hot.GetMethods(All))
				{
					if (m.IsStatic && m.IsDefined(typeof(ReplaceFunctionAttribute)))
					{
						MethodInfo target = FindOriginal(attr.type, m.Name, m.GetParameters().Length);
						if (target != null)
						{
							replacements[target] = m;
						}
					}
				}
				foreach (FieldInfo f in hot.GetFields(All))
				{
					if (f.IsStatic && f.FieldType == typeof(Hotfix) && f.Name.StartsWith("__Hotfix_"))
					{
						string name = f.Name.Substring("__Hotfix_".Length);
						MethodInfo replacement = hot.GetMethod(name, All);
						int count = replacement != null ? replacement.GetParameters().Length : -1;
						MethodInfo target = FindOriginal(attr.type, name, count);
						f.SetValue(null, target != null ? new Hotfix(target) : null);
					}
				}
			}
		}

		// A static replacement of an instance method takes the instance as its first parameter.
		static MethodInfo FindOriginal(Type type, string name, int replacementParams)
		{
			MethodInfo any = null;
			foreach (MethodInfo m in type.GetMethods(All))
			{
				if (m.Name != name)
				{
					continue;
				}
				any = any ?? m;
				int count = m.GetParameters().Length + (m.IsStatic ? 0 : 1);
				if (replacementParams < 0 || count == replacementParams)
				{
					return m;
				}
			}
			return any;
		}

		/// <summary>
		/// The check that the framework injects at the top of each replaceable game method: runs the
		/// replacement when one is installed (and this is not the replacement calling the original back).
		/// </summary>
		public static bool Call(MethodBase method, object self, out object result, params object[] args)
		{
			result = null;
			if (bypass == method)
			{
				bypass = null;
				return false;
			}
			MethodInfo replacement;
			if (!replacements.TryGetValue(method, out replacement))
			{
				return false;
			}
			object[] all = args;
			if (!method.IsStatic)
			{
				all = new object[args.Length + 1];
				all[0] = self;
				Array.Copy(args, 0, all, 1, args.Length);
			}
			try
			{
				result = replacement.Invoke(null, all);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}
	}
}
