namespace Dalnoro.App.UI
{
	/// <summary>A loop scroll view's row prefab, hosting the hotfix class named hotfixName.</summary>
	public class HotfixCurrencyLoopBaseItem : HotfixItem
	{
		public string hotfixName;

		/// <summary>Creates the hosted hotfix object.</summary>
		public void InitAwake()
		{
			InitWithHotfixName(hotfixName);
		}
	}
}
