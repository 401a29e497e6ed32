// Stand-in for Unity's Debug: logs to the console with a prefix (errors to Console.Error).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine("[Log] " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("[Error] " + message);
		}
	}
}
