namespace Dalnoro.App.Util
{
	using Dalnoro.App.Pet;
	using Dalnoro.App.UI;
	using Dalnoro.Defined;
	using UnityEngine;

	public static class HotfixUIUtil
	{
		/// <summary>
		/// The hotfix class T hosted on the transform's object, adding a HotfixItem for it when there
		/// is none yet.
		/// </summary>
		public static T GetOrAddHotfixItemComponent<T>(this Transform transform) where T : class
		{
			HotfixItem item = transform.GetComponent<HotfixItem>();
			if (item == null)
			{
				item = transform.gameObject.AddComponent<HotfixItem>();
			}
			if (item.panel == null)
			{
				item.InitWithHotfixName(typeof(T).Name);
			}
			return item.panel as T;
		}

		/// <summary>
		/// Shows the pet's dependency badge on the transform: its sprite, anchored by the pivot, while
		/// the pet (none counts as none) depends on a hero, hidden otherwise.
		/// </summary>
		public static void AddPetDependExpendOld(Transform transform, PetInfo pet, UIWidget.Pivot pivot)
		{
			AddPetDependExpend(transform, pet != null ? pet.dependHeroUid : 0, pivot);
		}

		/// <summary>The same for the pet's newer record (none hides the badge).</summary>
		public static void AddPetDependExpend(Transform transform, PetNewInfo pet, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
		{
			AddPetDependExpend(transform, pet != null ? pet.dependHeroUid : 0, pivot);
		}

		static void AddPetDependExpend(Transform transform, ulong dependHeroUid, UIWidget.Pivot pivot)
		{
			UISprite badge = transform.GetComponent<UISprite>() ?? transform.gameObject.AddComponent<UISprite>();
			badge.pivot = pivot;
			badge.spriteName = "petDepend_" + dependHeroUid;
			transform.gameObject.SetActive(dependHeroUid != 0);
		}

		/// <summary>
		/// Shows the fight way's name ("fightWayTitle_" and the way in the text table) on the title,
		/// on the frame of the kind of line-up screen (type).
		/// </summary>
		public static void SetFightSettingTitle(Transform title, int way, int type)
		{
			title.GetComponent<UILabel>().text = LangDefined.GetText("fightWayTitle_" + way);
			title.GetComponent<UISprite>().spriteName = "fightSettingTitle_" + type;
		}

		/// <summary>The same, with the kind given as a fight way (the gem formation's own frame).</summary>
		public static void SetFightSettingTitle(Transform title, int way, FightWayType type)
		{
			SetFightSettingTitle(title, way, (int)type);
		}

		/// <summary>
		/// Shows the fight way's title and, when the text table has one ("fightWayHonor_" and the way),
		/// its honour (hidden otherwise), then places them again in the grid.
		/// </summary>
		public static void SetFightSettingTitleAndHonor(this Transform grid, Transform title, Transform honor, int way)
		{
			SetFightSettingTitle(title, way, 0);
			string key = "fightWayHonor_" + way;
			honor.GetComponent<UILabel>().text = LangDefined.GetText(key);
			honor.gameObject.SetActive(LangDefined.GetText(key) != key);
			grid.GetComponent<UIGrid>().Reposition();
		}
	}
}
