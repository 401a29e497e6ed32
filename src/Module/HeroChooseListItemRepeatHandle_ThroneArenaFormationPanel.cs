namespace Dalnoro.Module
{
	using Dalnoro.App.Property;
	using Dalnoro.Hotfix;

	/// <summary>
	/// Marks a picker hero of the throne arena formation as a repeat when it is not placed and the
	/// panel finds no team for it without a repeat (-2).
	/// </summary>
	public class HeroChooseListItemRepeatHandle_ThroneArenaFormationPanel : HeroChooseListItemRepeatHandle
	{
		readonly ThroneArenaFormationPanel _panel;

		public HeroChooseListItemRepeatHandle_ThroneArenaFormationPanel(ThroneArenaFormationPanel panel)
		{
			_panel = panel;
		}

		public override bool IsHeroRepeat(HeroInfo heroInfo)
		{
			return heroInfo != null && _panel.GetPositionByHeroInfo(heroInfo, out _) == null && _panel.GetFreeHeroIndex(heroInfo, out _) == -2;
		}
	}
}
