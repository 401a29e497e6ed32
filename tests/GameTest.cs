// The tests see the Dalnoro assembly's internals, its Dalnoro.App.UI.UIManager too: they mean the one UIManager.
global using UIManager = Dalnoro.Hotfix.UIManager;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalnoro.Tests
{
	/// <summary>Each test starts the game afresh through the example's start, on the shipped data.</summary>
	public abstract class GameTest
	{
		protected GameTest()
		{
			Example.Program.Start(Path.Combine(AppContext.BaseDirectory, "Config"), Path.Combine(AppContext.BaseDirectory, "PlayerData.json"));
		}
	}
}
