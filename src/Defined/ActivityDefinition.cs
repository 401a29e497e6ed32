namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>What an activity is: its type and sub type, shown name and text, and its offers or tiers (childList).</summary>
	public class ActivityDefinition
	{
		public uint id;
		public string type;
		public string subType;
		public string name;
		public string des;
		public List<ActivityChildDefinition> childList = new List<ActivityChildDefinition>();
		/// <summary>The items shown in the activity's title bar.</summary>
		public uint[] titleItemId;
		/// <summary>The id of the activity this one goes with (0: none).</summary>
		public uint relationId;
		/// <summary>The activities tied to it (the shops that sell its items), in the order of titleItemId.</summary>
		public uint[] relationIds;
		/// <summary>The id of its background picture.</summary>
		public uint bgImgId;
	}
}
