namespace Dalnoro.Enums
{
	/// <summary>Item sections; items of SECTION_34 are hidden from reward lists.</summary>
	public enum EItemSection : uint
	{
		SECTION_34 = 34,
	}
}
