namespace Dalnoro.Enums
{
	/// <summary>The item sections under the name the shop rows compare with.</summary>
	public static class ItemSectionType
	{
		public const EItemSection Section_34 = EItemSection.SECTION_34;
	}
}
