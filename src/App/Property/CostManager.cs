namespace Dalnoro.App.Property
{
	using Dalnoro.Defined;
	using Dalnoro.Hotfix;

	/// <summary>Where the player is sent to get what they lack.</summary>
	public static class CostManager
	{
		/// <summary>Opens the item's own panel to get it (its getPanel) and tells whether it had one.</summary>
		public static bool ShowGetPanel(uint itemId)
		{
			ItemDefinition def = ItemDefined.GetInstance().GetItemDefinition(itemId);
			if (def == null || string.IsNullOrEmpty(def.getPanel))
			{
				return false;
			}
			UIManager.ShowModule(def.getPanel, def);
			return true;
		}
	}
}
