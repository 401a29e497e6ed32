namespace Dalnoro.Module
{
	using Dalnoro.App.Activity;
	using Dalnoro.App.Loader;
	using Dalnoro.App.Property;
	using Dalnoro.App.UI;
	using Dalnoro.Defined;
	using Dalnoro.Enums;
	using Dalnoro.Hotfix;
	using Dalnoro.Mount;

	/// <summary>The gem swap of one entry of the gem-swap activity: its name, text and the currency it costs.</summary>
	public class ActivityGemReplaceGroup : IGameHotFixItemInterface
	{
		/// <summary>The gem textures of the hosting panel.</summary>
		public TextureMount mount;
		/// <summary>The size of the icons.</summary>
		public int iconSize;
		CommonIcon _costIcon;

		public void Init(ActivityInfo info, ActivityGemReplaceDefinition def)
		{
			if (_costIcon == null)
			{
				_costIcon = AssetManager.AddUIComponent<CommonIcon>(transform.Find("Cost"));
				_costIcon.SetSize(iconSize, iconSize);
			}
			transform.Find("NameLabel").GetComponent<UILabel>().text = def.name;
			transform.Find("DesLabel").GetComponent<UILabel>().text = def.des;
			UIUtil.UpdateIconShow(_costIcon, def.costId, (byte)AwardType.Item, ItemManager.GetItemCount(def.costId), false, _costIcon.gameObject);
		}

		public override void Awake() { }
		public override void Start() { }
		public override void OnEnable() { }
		public override void OnDisable() { }
		public override void OnDestory() { }
	}
}
