namespace Dalnoro.App.Util
{
	using Dalnoro.App.Pet;
	using Dalnoro.App.UI;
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
		/// the pet depends on a hero, hidden otherwise.
		/// </summary>
		public static void AddPetDependExpendOld(Transform transform, PetInfo pet, UIWidget.Pivot pivot)
		{
			UISprite badge = transform.GetComponent<UISprite>() ?? transform.gameObject.AddComponent<UISprite>();
			badge.pivot = pivot;
			badge.spriteName = "petDepend_" + pet.dependHeroUid;
			transform.gameObject.SetActive(pet.dependHeroUid != 0);
		}
	}
}
