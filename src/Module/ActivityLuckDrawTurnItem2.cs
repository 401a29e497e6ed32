namespace Dalnoro.Module
{
	using Dalnoro.App.Loader;
	using Dalnoro.App.UI;
	using Dalnoro.Defined;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>A prize on the lucky wheel: its icon kept upright as the wheel turns, and a "Geted" mark once taken.</summary>
	public class ActivityLuckDrawTurnItem2 : IGameHotFixItemInterface
	{
		CommonIcon _icon;
		GameObject _geted;

		public ActivityLuckDrawDefintion Def { get; private set; }

		public override void Awake()
		{
			_icon = AssetManager.AddUIComponent<CommonIcon>(transform.Find("Icon"));
			_geted = transform.Find("Geted").gameObject;
		}

		public void Init(ActivityLuckDrawDefintion def)
		{
			Def = def;
			AwardInfoDefinition award = def.getList.list[0];
			UIUtil.UpdateIconShow(_icon, award.id, award.type, award.count, false, _icon.gameObject);
		}

		/// <summary>Turns the icon back by the wheel's and the item's angles, so it stays upright.</summary>
		public void UpdateRotateShow()
		{
			float angle = transform.parent.localRotation.eulerAngles.z + transform.localRotation.eulerAngles.z;
			_icon.transform.localRotation = Quaternion.Euler(0f, 0f, -angle);
		}

		public void SetGeted(bool geted)
		{
			_geted.SetActive(geted);
		}

		public override void Start() { }
		public override void OnEnable() { }
		public override void OnDisable() { }
		public override void OnDestory() { }
	}
}
