namespace Dalnoro.App.Property
{
	/// <summary>Checks made before the player gets things.</summary>
	public static class PropertyVerify
	{
		/// <summary>Whether the bag has room; the items are counts by id with no cap, so it always has.</summary>
		public static bool VerifyBagFree(bool showTips)
		{
			return true;
		}
	}
}
