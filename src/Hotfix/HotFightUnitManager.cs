/*
 * Picks the skin id for a fight unit: 0 for no unit, a pet's showId when it is not 0, and
 * otherwise the unit's own skinId.
 */
using UnityEngine;
using Dalnoro.App.EasyCamera;
using Dalnoro.App.Fight;
using Dalnoro.App.HotswapClasses;
using Dalnoro.App.UI;
using Dalnoro.App.Unit;

namespace Dalnoro.Hotfix
{
    [wxb.ReplaceType(typeof(FightUnitManager))]
    [wxb.AutoInitAndRelease]
    class HotFightUnitManager
    {
        [wxb.ReplaceFunction]
        public static uint GetFightUnitSkinId(uint skillId, FightUnitMobile unit)
        {
            if (unit == null)
            {
                return 0;
            }

            if (unit is FightPetMobile)
            {
                FightPetMobile pet = unit as FightPetMobile;
                if (pet != null && pet.petInfo != null && pet.petInfo.showId != 0)
                {
                    return pet.petInfo.showId;
                }
            }
            return unit.skinId;
        }
    }
}
