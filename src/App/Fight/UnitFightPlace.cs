namespace Dalnoro.App.Fight
{
	/// <summary>
	/// The places of a team's six heroes. A formation screen shows the back row's three slots first,
	/// then the front row's; the fight numbers the front row's cells first (0-2), then the back row's (3-5).
	/// </summary>
	public static class UnitFightPlace
	{
		/// <summary>The fight cell of the screen's slot (0-5).</summary>
		public static int GetCellIndexByUIIndex(int uiIndex)
		{
			return (uiIndex + 3) % 6;
		}
	}
}
