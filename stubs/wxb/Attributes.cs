// Stand-in for the wxb hotfix framework's attributes: they mark the hotfix classes and methods.
using System;

namespace wxb
{
	/// <summary>Marks a hotfix class whose static state is set on install and cleared on release.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class AutoInitAndReleaseAttribute : Attribute
	{
	}

	/// <summary>Names the game class whose methods the marked class replaces.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ReplaceTypeAttribute : Attribute
	{
		public Type type;

		public ReplaceTypeAttribute(Type type)
		{
			this.type = type;
		}
	}

	/// <summary>Marks a static method that runs in place of the game method of the same name.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ReplaceFunctionAttribute : Attribute
	{
	}
}
