namespace Dalnoro.Module
{
	using Dalnoro.App.Arena;
	using Dalnoro.App.Property;
	using Dalnoro.Hotfix;

	/// <summary>
	/// Marks a picker hero of the top arena formation as a repeat when it is not placed in the
	/// panel's section and the panel finds no team for it without a repeat (-2).
	/// </summary>
	public class HeroChooseListItemRepeatHandle_TopArenaFormationPanel : HeroChooseListItemRepeatHandle
	{
		readonly TopArenaFormationPanel _panel;

		public HeroChooseListItemRepeatHandle_TopArenaFormationPanel(TopArenaFormationPanel panel)
		{
			_panel = panel;
		}

		public override bool IsHeroRepeat(HeroInfo heroInfo)
		{
			if (heroInfo == null || HotfixArenaManager.topArenaHandler.GetHeroInfoIndex(heroInfo, _panel.fightParam.isSaveMode) != -1)
			{
				return false;
			}
			return _panel.GetFreeHeroIndex(heroInfo) == -2;
		}
	}
}
