namespace Dalnoro.App.Fight
{
	using System.Reflection;
	using Dalnoro.App.Unit;

	/// <summary>The units of the fight.</summary>
	public static class FightUnitManager
	{
		/// <summary>The skin a fighter is shown with when it casts the skill.</summary>
		public static uint GetFightUnitSkinId(uint skillId, FightUnitMobile unit)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), null, out result, skillId, unit))
			{
				return (uint)result;
			}
			return unit.skinId;
		}
	}
}
