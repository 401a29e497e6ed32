namespace Dalnoro.App.Fight
{
	using System;
	using System.Collections.Generic;
	using Dalnoro.Defined;
	using Dalnoro.Enums;

	/// <summary>What a line-up screen is opened with: the fight way and what the mode passes along.</summary>
	public class FightParam
	{
		public int fightWayType;
		/// <summary>The way whose pet counts for the team's power; 0 for fightWayType.</summary>
		public int loadSourceFightType;
		/// <summary>The mode's own object (the activity of a boss fight).</summary>
		public object extraInfo;
		/// <summary>Objects that the hotfix code passes along.</summary>
		public Dictionary<string, object> emptyHotObject = new Dictionary<string, object>();
		/// <summary>Values that the hotfix code passes along.</summary>
		public Dictionary<string, string> passHotData = new Dictionary<string, string>();
		/// <summary>Goes on to the fight with the line-up.</summary>
		public Action<FightParam> goCallBack;
		/// <summary>True when the screen only saves the line-up.</summary>
		public bool isSaveMode;
		/// <summary>True when the fight is to be skipped to its result.</summary>
		public bool isSkipFight;
		/// <summary>The scene the fight is shown in; null until one is picked.</summary>
		public SceneFightDefinition sceneDef;
		/// <summary>The level being fought, for the fights of a level; null otherwise.</summary>
		public LevelDefinition levelDefinition;

		/// <summary>The function that opens skipping the way's fights.</summary>
		public FuncFixedId SkipFuncId()
		{
			return fightWayType == (int)FightWayType.TOP_ARENA ? FuncFixedId.TOP_ARENA_SKIP : fightWayType == (int)FightWayType.CHAMPION_ARENA ? FuncFixedId.CHAMPION_ARENA_SKIP : FuncFixedId.NONE;
		}

		/// <summary>The kind under which the player's choice to skip the way's fights is kept: the way.</summary>
		public int SkipSaveType()
		{
			return fightWayType;
		}
	}
}
