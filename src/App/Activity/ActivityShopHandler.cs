namespace Dalnoro.App.Activity
{
	using System.Collections.Generic;

	/// <summary>The shop offers' hero choices: an offer with heroNums gives one of its heroes, the one the player picks.</summary>
	public class ActivityShopHandler
	{
		/// <summary>The picked hero by offer subId.</summary>
		public readonly Dictionary<uint, int> heroSelect = new Dictionary<uint, int>();

		/// <summary>Forgets the picks, as a shop opens afresh.</summary>
		public void InitHeroSelect()
		{
			heroSelect.Clear();
		}
	}
}
