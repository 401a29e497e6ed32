namespace Dalnoro.App.Utils
{
	using System.Collections.Generic;
	using Dalnoro.Module;

	/// <summary>Builds the data of shared UI parts.</summary>
	public static class ComponentUtil
	{
		/// <summary>The entries of a resource bar, one an item, in order.</summary>
		public static List<ResourcesToolBarItemInfo> CreateResourceBar(params uint[] itemIds)
		{
			List<ResourcesToolBarItemInfo> list = new List<ResourcesToolBarItemInfo>();
			foreach (uint id in itemIds)
			{
				list.Add(new ResourcesToolBarItemInfo { itemId = id });
			}
			return list;
		}
	}
}
