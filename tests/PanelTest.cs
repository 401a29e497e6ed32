using System;
using System.IO;
using Example;
using UnityEngine;

namespace Dalnoro.Tests
{
	/// <summary>A game test that reads the open panels: a path is the module's name, then the path in it ("Name#1": the second child of that name).</summary>
	public abstract class PanelTest : GameTest
	{
		protected static Transform Find(string path)
		{
			int slash = path.IndexOf('/');
			return Program.Find(Program.Module(path.Substring(0, slash)).transform, path.Substring(slash + 1));
		}

		protected static string Text(string path)
		{
			return Find(path).GetComponent<UILabel>().text;
		}

		protected static bool Shown(string path)
		{
			return Find(path).gameObject.activeSelf;
		}

		/// <summary>What the console got while the action ran (its error stream with errors).</summary>
		protected static string Console(Action action, bool errors = false)
		{
			StringWriter log = new StringWriter();
			TextWriter old = errors ? System.Console.Error : System.Console.Out;
			if (errors) System.Console.SetError(log); else System.Console.SetOut(log);
			try
			{
				action();
			}
			finally
			{
				if (errors) System.Console.SetError(old); else System.Console.SetOut(old);
			}
			return log.ToString();
		}

		/// <summary>The last float tip shown, or null.</summary>
		protected static string LastTip()
		{
			return UIManager.floatTips.Count > 0 ? UIManager.floatTips[UIManager.floatTips.Count - 1] : null;
		}
	}
}
