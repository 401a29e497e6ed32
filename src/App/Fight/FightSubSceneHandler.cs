namespace Dalnoro.App.Fight
{
	using System.Reflection;

	/// <summary>Shows the fight's scene below the fight's UI.</summary>
	public class FightSubSceneHandler
	{
		public FightScene fightScene;

		bool _isShow;

		public void Show(object panelData)
		{
			object result;
			if (wxb.Hotfix.Call(MethodBase.GetCurrentMethod(), this, out result, panelData))
			{
				return;
			}
			_isShow = true;
			if (fightScene != null)
			{
				fightScene.gameObject.SetActive(true);
				fightScene.RefreshRes();
			}
		}

		/// <summary>Hides the scene, while a screen is shown over the fight.</summary>
		public void Hide()
		{
			_isShow = false;
			if (fightScene != null)
			{
				fightScene.gameObject.SetActive(false);
			}
		}
	}
}
