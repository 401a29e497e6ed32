namespace Dalnoro.Defined
{
	/// <summary>A prize of a lucky wheel: its group (small or big), whether it is the special one, the spin's cost and what it gives.</summary>
	public class ActivityLuckDrawDefintion : ActivityChildDefinition
	{
		public uint group;
		public bool isSpecial;
		public AwardListDefinition costItems = new AwardListDefinition();
		public AwardListDefinition getList = new AwardListDefinition();
	}
}
