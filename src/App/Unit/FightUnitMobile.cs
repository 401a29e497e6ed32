namespace Dalnoro.App.Unit
{
	/// <summary>A unit moving on the fight scene.</summary>
	public class FightUnitMobile
	{
		/// <summary>The skin the unit is drawn with.</summary>
		public uint skinId;
		/// <summary>The cell the unit stands on.</summary>
		public byte cellIndex;
	}
}
