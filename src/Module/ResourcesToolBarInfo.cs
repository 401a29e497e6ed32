namespace Dalnoro.Module
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>The data of a resource bar widget: the object it shows under and its entries.</summary>
	public class ResourcesToolBarInfo
	{
		public GameObject parent;
		public List<ResourcesToolBarItemInfo> infoList;
	}
}
