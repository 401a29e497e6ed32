namespace Dalnoro.Module
{
	using Dalnoro.App.Activity;
	using Dalnoro.App.UI;
	using Dalnoro.Hotfix;

	/// <summary>
	/// A row of the stacked-prize list (record dict["Info"] = ActivityPilePrizeItemInfo): the prize's
	/// progress, rewards and claimed mark, drawn by the cumulative-prize row hosted on it.
	/// </summary>
	public class ActivityPilePrizeSolitarySubItem : IGameHotFixLoopItemInterface
	{
		ActivityPilePrizeItemInfo _info;
		ActivityCarinvalPrizeItem _row;

		public override void Awake() { }

		public override void Init(object obj)
		{
			_info = ((HotfixCurrencyLoopBaseInfo)obj).hotfixExtendedDict["Info"] as ActivityPilePrizeItemInfo;
		}

		/// <summary>The row is hosted on the first refresh, so the list's prefab gets none.</summary>
		public override void RefreshUI()
		{
			if (_row == null)
			{
				HotfixItem host = gameObject.AddComponent<HotfixItem>();
				host.InitWithHotfixName(typeof(ActivityCarinvalPrizeItem).Name);
				_row = (ActivityCarinvalPrizeItem)host.panel;
			}
			_row.Init(_info);
		}

		public override void OnItemSelected(bool flag) { }
		public override void PlayStartTween(float delay, float time) { }
		public override void Start() { }
		public override void OnEnable() { }
		public override void OnDisable() { }
		public override void OnDestory() { }
	}
}
