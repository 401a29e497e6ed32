/*
 * Post-processes fight units built by the type's own table and proto factories: the unit takes its
 * hero's shown clothes as skinId, from a table only when it has a g entry, and a unit whose hero
 * has a non-zero userId gets monsterId 0.
 */
using Dalnoro.App.Fight;
using Dalnoro.App.HotswapClasses;
using System.Collections;
using System.Collections.Generic;
namespace Dalnoro.Hotfix
{
    [wxb.ReplaceType(typeof(FightUnitInfo))]
    [wxb.AutoInitAndRelease]
    class HotFightUnitInfo
    {
		private static wxb.Hotfix __Hotfix_CreateFromTable;
		private static wxb.Hotfix __Hotfix_CreateFromProto;
		[wxb.ReplaceFunction]
		public static FightUnitInfo CreateFromTable(System.Collections.Hashtable data) {
			FightUnitInfo info = __Hotfix_CreateFromTable.Invoke(null, data) as FightUnitInfo;
			// The g entry is decoded as JSON and its FightPower, or "0" when absent, is kept as
			// recordFightPower in the hero's passHotData, created when null.
			if (data ["g"] != null && info.heroInfo != null) {
				info.skinId = info.heroInfo.GetHeroShowClothes();
				Hashtable table = Qingame.Utils.JsonUtil.jsonDecode((string)data["g"]) as Hashtable;
				if (info.heroInfo.passHotData == null) {
					info.heroInfo.passHotData = new Dictionary<string, string> ();
				}
				if(table["FightPower"] != null) {
					info.heroInfo.passHotData ["recordFightPower"] = table["FightPower"].ToString ();
				} else {
					info.heroInfo.passHotData ["recordFightPower"] = "0";
				}
			}

			if (info.heroInfo != null && info.heroInfo.userId != 0) {
				info.monsterId = 0;
			}
			return info;
		}

        [wxb.ReplaceFunction]
        public static FightUnitInfo CreateFromProto(Qingame.Sproto.SpObject data)
        {
            FightUnitInfo info = __Hotfix_CreateFromProto.Invoke(null, data) as FightUnitInfo;
            if (info.heroInfo != null)
            {
                info.skinId = info.heroInfo.GetHeroShowClothes();
				if (info.heroInfo.userId != 0) {
					info.monsterId = 0;
				}
            }
            return info;
        }
    }
}
