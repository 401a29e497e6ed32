namespace Dalnoro.Enums
{
	/// <summary>The pets' quality frames.</summary>
	public static class HotNewPetQualityEnum
	{
		/// <summary>Shows the frame of the quality on the sprite, the large one when big is set.</summary>
		public static void SetQualitySprite(UISprite sprite, int quality, bool big)
		{
			sprite.spriteName = (big ? "petQualityBig_" : "petQuality_") + quality;
		}
	}
}
