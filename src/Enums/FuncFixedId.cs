namespace Dalnoro.Enums
{
	/// <summary>The functions that open by the FuncOpenTips table, by their id there.</summary>
	public enum FuncFixedId : uint
	{
		NONE = 0,
		TOP_ARENA_SKIP = 1,
		CHAMPION_ARENA_SKIP = 2,
	}
}
