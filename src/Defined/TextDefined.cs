/*
 * Loads the Text table into a map by key on the first GetInstance call; later calls reuse that
 * map.
 */
namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>The help texts' table, by key.</summary>
	public class TextDefined
	{
		static TextDefined _instance;
		readonly Dictionary<string, TextDefinition> _texts = new Dictionary<string, TextDefinition>();

		public static TextDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = new TextDefined();
				foreach (TextDefinition def in ConfigLoader.Load<TextDefinition>("Text"))
				{
					_instance._texts[def.key] = def;
				}
			}
			return _instance;
		}

		public TextDefinition GetDefinition(string key)
		{
			TextDefinition def;
			// An unknown key gives null, while a null key makes TryGetValue throw.
			return _texts.TryGetValue(key, out def) ? def : null;
		}
	}
}
