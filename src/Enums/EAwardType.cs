namespace Dalnoro.Enums
{
	/// <summary>The award type of an item under the name the zone shop's rows compare with.</summary>
	public static class EAwardType
	{
		public const AwardType Eitem = AwardType.Item;
	}
}
