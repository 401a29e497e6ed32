namespace Dalnoro.Module
{
	using System;

	/// <summary>An entry of a resource bar: the item held, and what its "+" does (none: no "+").</summary>
	public class ResourcesToolBarItemInfo
	{
		public uint itemId;
		public Action<uint> addButtonBack;
	}
}
