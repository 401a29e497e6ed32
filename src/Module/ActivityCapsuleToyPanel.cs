namespace Dalnoro.Module
{
	using Dalnoro.App.Activity;
	using Dalnoro.Hotfix;
	using UnityEngine;

	/// <summary>
	/// Base of the capsule-draw panels: Init takes the activity and makes the machine's animations;
	/// a variant sets fixedId before it.
	/// </summary>
	public class ActivityCapsuleToyPanel : IGameHotFixActivityPanelInterface
	{
		/// <summary>The id of a variant's fixed capsule set, set before Init; 0 for the plain panel.</summary>
		public uint fixedId;
		public ActivityCapsuleToyAnimGroup animGroup;
		/// <summary>The panel the capsule draw shows in.</summary>
		public UIPanel panel;

		public override void Awake()
		{
			panel = gameObject.GetComponent<UIPanel>();
		}

		public override void Init(ActivityInfo info)
		{
			animGroup = new ActivityCapsuleToyAnimGroup();
		}

		public override void Start() { }
		public override void OnEnable() { }
		public override void OnDisable() { }
		public override void OnDestory() { }
		public override void ActivityListInfoToReset() { }
		public override void CompleteBg(GameObject go) { }
		public override void CompleteTitle(GameObject go) { }
	}
}
