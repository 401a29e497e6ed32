namespace Dalnoro.Enums
{
	/// <summary>The type of a cost or reward entry.</summary>
	public enum AwardType : byte
	{
		Item = 5,
	}
}
