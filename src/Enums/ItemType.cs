namespace Dalnoro.Enums
{
	/// <summary>The award type of an item under the name the shop rows compare with.</summary>
	public static class ItemType
	{
		public const AwardType Item = AwardType.Item;
	}
}
