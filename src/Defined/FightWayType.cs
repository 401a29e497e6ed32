namespace Dalnoro.Defined
{
	/// <summary>The fight ways (modes); a FightParam's fightWayType holds one.</summary>
	public enum FightWayType : uint
	{
		NORMAL = 1,
		ARENA = 2,
		SNOW_ZONE = 3,
		SAND_GREEN = 4,
		FAIR_ARENA = 5,
		TIME_LIMIT_BOSS = 6,
		HERO_PATH = 7,
		HERO_PATH_PVE = 8,
		NEW_MYSTERY_AREA = 9,
		HERO_LEGEND = 10,
		GUILD_FIGHT = 11,
		GUILD_FIGHT_MAP = 12,
		GUILD_FIGHT_HIDE = 13,
		GUILD_FIGHT_HIDE_MAP = 14,
		GUILD_FIGHT_PUNISH = 15,
		CHAMPION_ARENA = 16,
		TOP_ARENA = 17,
		/// <summary>The gem formation, whose three teams are saved as 81 to 83.</summary>
		GearFormation = 81,
	}
}
