namespace Dalnoro.App.Property
{
	using System.Collections.Generic;
	using Dalnoro.Defined;
	using Dalnoro.Enums;
	using Dalnoro.Hotfix;

	/// <summary>The items the player gets from an action: gathered from OpenGet on, then shown in one list.</summary>
	public static class PropertyManager
	{
		static List<AwardInfoDefinition> _got;

		/// <summary>Starts gathering the items got.</summary>
		public static void OpenGet()
		{
			_got = new List<AwardInfoDefinition>();
		}

		/// <summary>An item's count went up or down by add.</summary>
		internal static void OnItemAdd(uint id, long add)
		{
			if (_got != null && add > 0)
			{
				_got.Add(new AwardInfoDefinition { type = (byte)AwardType.Item, id = id, count = (uint)add });
			}
		}

		/// <summary>Shows the items got since OpenGet ("GetItemPanel", with the title) and stops gathering; all changes here are the player's own.</summary>
		public static void ShowItemList(string title, byte changeType)
		{
			if (_got != null && _got.Count > 0)
			{
				UIManager.ShowModule("GetItemPanel", new object[] { title, _got });
			}
			_got = null;
		}
	}
}
