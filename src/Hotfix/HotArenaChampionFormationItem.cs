namespace Dalnoro.Hotfix
{
	using System;
	using Dalnoro.App;
	using Dalnoro.App.Arena;
	using wxb;

	/// <summary>Replaces members of ArenaChampionFormationItem: a pet dropped on a squad's pet is raised for the open formation.</summary>
	[ReplaceType(typeof(ArenaChampionFormationItem))]
	internal class HotArenaChampionFormationItem
	{
		/// <summary>A squad's pet slot dropped on another's: (dragged, target).</summary>
		public static event Action<ArenaPetIconItem, ArenaPetIconItem> OnDragPetReplacing;

		[ReplaceFunction]
		private static void OnPetDrop(ArenaChampionFormationItem item, ArenaPetIconItem source, ArenaPetIconItem target)
		{
			OnDragPetReplacing?.Invoke(source, target);
		}

		/// <summary>Shows the power of the squad (index 0-2) as it is set now.</summary>
		public static void HotfixRefresh(ArenaChampionFormationItem item, int index)
		{
			UILabel fightLabel = ClassPrivateTool.GetPrivateField(item, "_fightLabel") as UILabel;
			fightLabel.text = ArenaManager.championHandler.GetFightPower(index).ToString();
		}
	}
}
