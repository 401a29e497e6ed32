namespace Dalnoro.Defined
{
	/// <summary>A level node of the hero legend mode.</summary>
	public class HeroLegendLevelNodeDefintion
	{
		/// <summary>The level the player's own heroes need to fight on the node.</summary>
		public int heroLevel;
	}
}
