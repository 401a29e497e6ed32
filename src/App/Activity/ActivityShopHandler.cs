namespace Dalnoro.App.Activity
{
	/// <summary>The shop offers' hero choices: an offer with heroNums gives one of its heroes, the one the player picks.</summary>
	public class ActivityShopHandler
	{
		/// <summary>Forgets the picks, as a shop opens afresh; no panel here picks a hero, so none is kept.</summary>
		public void InitHeroSelect()
		{
		}
	}
}
