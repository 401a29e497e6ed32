namespace Dalnoro.Defined
{
	/// <summary>One entry of a cost or a reward: its type (5 an item, 10 money), id and count.</summary>
	public class AwardInfoDefinition
	{
		public byte type;
		public uint id;
		public uint count;
	}
}
