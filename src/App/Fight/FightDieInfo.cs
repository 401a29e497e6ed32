namespace Dalnoro.App.Fight
{
	/// <summary>A fight log entry: the unit of the cell dies.</summary>
	public class FightDieInfo : BaseFightInfo
	{
	}
}
