namespace Dalnoro.App.Cache
{
	using Dalnoro.App.UI;

	/// <summary>The pools of the UI's shared objects.</summary>
	public static class GameObjectPoolManager
	{
		public static readonly ComponentCache<CommonIcon> iconCache = new ComponentCache<CommonIcon>();
	}
}
