namespace Dalnoro.App.UI
{
	using Dalnoro.Defined;
	using UnityEngine;

	/// <summary>A reward icon of a carnival row, marked when the row's reward is claimed.</summary>
	public class ActivityCarnivalIcon : MonoBehaviour
	{
		/// <summary>Shows the award (its count unless hideNum), marked when isGet.</summary>
		public void Init(AwardInfoDefinition award, bool hideNum, bool isGet)
		{
			CommonIcon icon = GetComponent<CommonIcon>() ?? gameObject.AddComponent<CommonIcon>();
			UIUtil.UpdateIconShow(icon, award.id, award.type, award.count, hideNum, gameObject);
			icon.isSelect = isGet;
		}
	}
}
