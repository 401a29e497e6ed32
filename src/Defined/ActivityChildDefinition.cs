namespace Dalnoro.Defined
{
	/// <summary>One entry of an activity (an offer, a tier...): the activity's id, its own subId and text.</summary>
	public class ActivityChildDefinition
	{
		public uint id;
		public uint subId;
		public string des;
	}
}
