namespace Dalnoro.Enums
{
	/// <summary>The asset folders that the hotfix code loads from.</summary>
	public static class HotfixAssetChildPath
	{
		public const string DragonBoatIcon = "Icon/DragonBoat";
	}
}
