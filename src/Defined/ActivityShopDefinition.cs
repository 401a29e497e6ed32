namespace Dalnoro.Defined
{
	/// <summary>
	/// An offer of a shop activity: bought for money (awardId with a product in the Pay table), for the
	/// first entry of costList, or free; gives getList (or the award's rewards). limit[0] is how many
	/// times it can be had (0: no limit); relationId is the [activity id, subId] that must be reached first.
	/// </summary>
	public class ActivityShopDefinition : ActivityChildDefinition
	{
		public uint awardId;
		public int vipLimit;
		public AwardListDefinition costList = new AwardListDefinition();
		public AwardListDefinition getList = new AwardListDefinition();
		public int[] limit;
		public uint[] relationId;
		/// <summary>Shown in the title bar, to quick-buy (with one get for one cost).</summary>
		public bool flagShow;
		/// <summary>The heroes the player picks one of, or null.</summary>
		public int[] heroNums;

		/// <summary>The limit's figures; [0] when the offer has none.</summary>
		public int[] GetLimit()
		{
			return limit != null && limit.Length > 0 ? limit : new int[] { 0 };
		}
	}
}
