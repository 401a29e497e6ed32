/*
 * Builds a map from function id to its opening record on the first GetInstance call, reading
 * FuncOpenTips.json under ConfigLoader.folder; a record's openLevel is what LevelOpenVerify.IsOpen
 * compares with the player's level.
 */
namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>The FuncOpenTips table: when the functions open.</summary>
	public class FuncOpenTipsDefined
	{
		static FuncOpenTipsDefined _instance;
		readonly Dictionary<uint, FuncOpenTipsDefinition> _defs = new Dictionary<uint, FuncOpenTipsDefinition>();

		public static FuncOpenTipsDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = new FuncOpenTipsDefined();
				foreach (FuncOpenTipsDefinition def in ConfigLoader.Load<FuncOpenTipsDefinition>("FuncOpenTips"))
				{
					// Of two records sharing an id, the later one wins.
					_instance._defs[def.id] = def;
				}
			}
			return _instance;
		}

		/// <summary>The function's record, or null.</summary>
		public FuncOpenTipsDefinition GetDefinition(uint id)
		{
			FuncOpenTipsDefinition def;
			return _defs.TryGetValue(id, out def) ? def : null;
		}
	}
}
