/*
 * Replaces the refresh of a champion pet list row. It reads the row's private widgets by name and
 * fills name, level, quality sprite and selection flag from the pet definition for
 * source.Info.petId. The icon is drawn from the pet-new record when one exists for the uid,
 * falling back to source.Info otherwise.
 */
using Dalnoro.App;
using Dalnoro.App.Cache;
using Dalnoro.App.UI;
using Dalnoro.App.Util;
using Dalnoro.Defined;
using Dalnoro.Module;
using Dalnoro.Ugi;
using wxb;

namespace Dalnoro.Hotfix
{
	[AutoInitAndRelease]
	[ReplaceType(typeof(ChampionPetFightSettingListItem))]
	internal class HotChampionPetFightSettingListItem
	{
		[ReplaceFunction]
		public static void RefreshUI(ChampionPetFightSettingListItem source)
		{
			UILabel _nameLabel = ClassPrivateTool.GetPrivateField(source, "_nameLabel") as UILabel;
			UILabel _levelLabel = ClassPrivateTool.GetPrivateField(source, "_levelLabel") as UILabel;
			UISprite _rarity = ((ClassPrivateTool.GetPrivateField(source, "_rarity") as UnityEngine.GameObject).GetComponent<UISprite>());
			CommonIcon _icon = (ClassPrivateTool.GetPrivateField(source, "_icon") as CommonIcon);
			UnityEngine.GameObject _flag = (ClassPrivateTool.GetPrivateField(source, "_flag") as UnityEngine.GameObject);

			// The icon component is taken from the pool on the Icon child and written back to
			// _icon so later refreshes reuse it.
			_icon = GameObjectPoolManager.iconCache.AddOrGetComponent(source.transform.Find("Icon").gameObject, _icon);
			ClassPrivateTool.SetPrivateField(source, "_icon", _icon);

			Dalnoro.Defined.NewPetDefinition petDefinition = PetUpgradeDefined.GetInstance().GetPetDefinitionById(source.Info.petId);
			_nameLabel.text = LangDefined.GetText(petDefinition.name);
			_levelLabel.text = source.Info.level.ToString();
			Dalnoro.Enums.HotNewPetQualityEnum.SetQualitySprite(_rarity, petDefinition.quality, true);
			_flag.SetActive(source.isSelect);

			PetNewInfo petNewInfo = PetNewManager.GetPetInfoByUid(source.Info.uid);
			if (petNewInfo != null)
			{
				HotCommonIcon.Init(_icon, petNewInfo, false);
			}
			else
			{
				_icon.InitPet(source.Info);
			}
			// The dependency badge is drawn, pivoted right, only when the row has a PetDependShow
			// child.
			UnityEngine.Transform petDependShow = source.transform.Find("PetDependShow");
			if (petDependShow != null)
			{
				Dalnoro.App.Util.HotfixUIUtil.AddPetDependExpendOld(petDependShow, source.Info, UIWidget.Pivot.Right);
			}
		}
	}
}
