/*
 * Shows one pet of the champion arena's line-up list. The caller sets Info and isSelect, then
 * calls RefreshUI; Awake must already have cached the labels, rarity and flag.
 */
namespace Dalnoro.App.UI
{
	using System.Reflection;
	using Dalnoro.App.Pet;
	using Dalnoro.Defined;
	using UnityEngine;

	/// <summary>A row of the champion arena's pet list: the pet's name, level, rarity and icon.</summary>
	public class ChampionPetFightSettingListItem : MonoBehaviour
	{
		public PetInfo Info;
		public bool isSelect;

		UILabel _nameLabel;
		UILabel _levelLabel;
		GameObject _rarity;
		CommonIcon _icon;
		GameObject _flag;

		void Awake()
		{
			_nameLabel = transform.Find("Name").GetComponent<UILabel>();
			_levelLabel = transform.Find("Level").GetComponent<UILabel>();
			_rarity = transform.Find("Rarity").gameObject;
			_flag = transform.Find("Flag").gameObject;
		}

		public void RefreshUI()
		{
			object result;
			// When the hotfix call reports it handled the method, that version has run and this
			// body is skipped.
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result))
			{
				return;
			}
			// The icon component is added on the first refresh only. Later refreshes reuse it
			// rather than stacking components.
			if (_icon == null)
			{
				_icon = transform.Find("Icon").gameObject.AddComponent<CommonIcon>();
			}
			_nameLabel.text = LangDefined.GetText(PetUpgradeDefined.GetInstance().GetPetDefinitionById(Info.petId).name);
			_levelLabel.text = Info.level.ToString();
			_flag.SetActive(isSelect);
			_icon.InitPet(Info);
		}
	}
}
