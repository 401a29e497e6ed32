namespace Dalnoro.App.Gacha
{
	/// <summary>The draws' shared settings.</summary>
	public static class GachaManager
	{
		/// <summary>Whether the draw's result panel plays the egg effect.</summary>
		public static bool needResultShowEggEffect;
	}
}
