namespace Dalnoro.App.Util
{
	using Dalnoro.App.Property;

	/// <summary>The orders units are listed in.</summary>
	public static class UnitSortUtil
	{
		/// <summary>Level, then rank, highest first; then camp, unit id and uid, lowest first.</summary>
		public static int HeroSort_Lv_Rank_Camp_Id_Uid(HeroInfo a, HeroInfo b)
		{
			if (a.level != b.level)
			{
				return b.level.CompareTo(a.level);
			}
			if (a.rank != b.rank)
			{
				return b.rank.CompareTo(a.rank);
			}
			if (a.camp != b.camp)
			{
				return a.camp.CompareTo(b.camp);
			}
			return a.unitId != b.unitId ? a.unitId.CompareTo(b.unitId) : a.uid.CompareTo(b.uid);
		}
	}
}
