namespace Dalnoro.App.Fight
{
	using System;
	using System.Collections;
	using System.Reflection;
	using Dalnoro.App.Property;
	using Qingame.Sproto;

	/// <summary>A unit of a fight, built from a fight record's table or message.</summary>
	public class FightUnitInfo
	{
		public uint monsterId;
		public uint skinId;
		public HeroInfo heroInfo;
		/// <summary>The cell the unit stands on in the fight.</summary>
		public byte cellIndex;

		public static FightUnitInfo CreateFromTable(Hashtable data)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), null, out result, data))
			{
				return (FightUnitInfo)result;
			}
			return Build(key => data[key]);
		}

		public static FightUnitInfo CreateFromProto(SpObject data)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), null, out result, data))
			{
				return (FightUnitInfo)result;
			}
			return Build(key => data[key] != null ? data[key].value : null);
		}

		// A record names its unit's monster and skin, and, for a hero, the hero and its owner.
		static FightUnitInfo Build(Func<string, object> field)
		{
			FightUnitInfo info = new FightUnitInfo();
			info.monsterId = Convert.ToUInt32(field("monsterId") ?? 0);
			info.skinId = Convert.ToUInt32(field("skinId") ?? 0);
			info.cellIndex = Convert.ToByte(field("cellIndex") ?? 0);
			if (field("heroId") != null)
			{
				info.heroInfo = new HeroInfo();
				info.heroInfo.uid = Convert.ToUInt32(field("uid") ?? 0);
				info.heroInfo.unitId = Convert.ToUInt32(field("heroId"));
				info.heroInfo.userId = Convert.ToUInt64(field("userId") ?? 0);
				info.heroInfo.level = Convert.ToInt32(field("level") ?? 0);
				info.heroInfo.showClothes = Convert.ToUInt32(field("clothes") ?? 0);
				info.heroInfo.skinId = info.skinId;
			}
			return info;
		}
	}
}
