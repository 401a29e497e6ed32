namespace Dalnoro.App.Fight
{
	/// <summary>A fight log entry: the hp of the cell's unit changes (a heal is positive, a hurt negative).</summary>
	public class FightHpChangeInfo : BaseFightInfo
	{
		public int hpChange;
	}
}
