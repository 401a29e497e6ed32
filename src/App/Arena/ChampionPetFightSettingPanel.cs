namespace Dalnoro.App.Arena
{
	using System.Linq;
	using Dalnoro.App.Pet;
	using Dalnoro.App.UI;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>
	/// The champion arena's pet list, opened with a squad (ArenaChampionFormationItem): a row
	/// ("Grid/Pet<uid>") a pet of the player's, the squad's own marked. A click on a row makes it the
	/// squad's pet (a pet that another squad holds is swapped with this squad's), and closes the list.
	/// </summary>
	public class ChampionPetFightSettingPanel : MonoBehaviour
	{
		ArenaChampionFormationItem _item;

		public void Init(object obj = null, bool isResume = false)
		{
			_item = (ArenaChampionFormationItem)obj;
			Transform grid = transform.Find("Grid");
			foreach (Transform row in grid.Cast<Transform>().ToList())
			{
				Destroy(row.gameObject);
			}
			foreach (PetNewInfo pet in PetNewManager.GetPetList())
			{
				GameObject go = Instantiate(Resources.Load<GameObject>("UI/ChampionPetFightSettingListItem"), grid);
				go.name = "Pet" + pet.uid;
				ChampionPetFightSettingListItem row = go.AddComponent<ChampionPetFightSettingListItem>();
				row.Info = HotChampionHandler.GetPetInfoByPetNewInfo(pet);
				row.isSelect = _item.petInfo != null && _item.petInfo.uid == pet.uid;
				row.RefreshUI();
				UIEventListener.Get(go).onClick = g => OnPetClick(row.Info);
			}
		}

		void OnPetClick(PetInfo pet)
		{
			ChampionHandler handler = ArenaManager.championHandler;
			int other = handler.tempPetInfo.FindIndex(p => p != null && p.uid == pet.uid);
			if (other != -1)
			{
				handler.tempPetInfo[other] = handler.tempPetInfo[_item.index];
			}
			handler.tempPetInfo[_item.index] = pet;
			foreach (ArenaChampionFormationItem item in _item.transform.parent.gameObject.GetComponentsInChildren<ArenaChampionFormationItem>())
			{
				item.RefreshPet();
			}
			UIManager.HideModule(gameObject.name);
		}
	}
}
