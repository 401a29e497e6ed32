namespace Dalnoro.Defined
{
	using System;
	using System.Collections.Generic;

	/// <summary>The SceneFight table: the scenes fights are shown in.</summary>
	public class SceneDefined
	{
		static SceneDefined _instance;
		static readonly Random Random = new Random();
		List<SceneFightDefinition> _scenes;

		public static SceneDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = new SceneDefined { _scenes = ConfigLoader.Load<SceneFightDefinition>("SceneFight") };
			}
			return _instance;
		}

		/// <summary>The scene's record, or null.</summary>
		public SceneFightDefinition GetSceneFightDefinition(uint id)
		{
			return _scenes.Find(s => s.id == id);
		}

		/// <summary>A scene picked at random.</summary>
		public SceneFightDefinition GetRandomSceneFightDefinition()
		{
			return _scenes[Random.Next(_scenes.Count)];
		}
	}
}
