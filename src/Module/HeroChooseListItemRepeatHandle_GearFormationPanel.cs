namespace Dalnoro.Module
{
	using Dalnoro.App.Gear;
	using Dalnoro.App.Property;
	using Dalnoro.Hotfix;

	/// <summary>
	/// Marks a picker hero of the gem formation as a repeat when it is not placed and the panel finds
	/// no team for it without a repeat (-2).
	/// </summary>
	public class HeroChooseListItemRepeatHandle_GearFormationPanel : HeroChooseListItemRepeatHandle
	{
		readonly GearFormationPanel _panel;

		public HeroChooseListItemRepeatHandle_GearFormationPanel(GearFormationPanel panel)
		{
			_panel = panel;
		}

		public override bool IsHeroRepeat(HeroInfo heroInfo)
		{
			return heroInfo != null && GearManager.GetHeroInfoIndex(heroInfo) == -1 && _panel.GetFreeHeroIndex(heroInfo) == -2;
		}
	}
}
