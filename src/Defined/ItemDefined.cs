/*
 * Loads the Item table into a map by id on the first GetInstance call; both lookups below read
 * that map.
 */
namespace Dalnoro.Defined
{
	using System.Collections.Generic;

	/// <summary>The items' table.</summary>
	public class ItemDefined
	{
		static ItemDefined _instance;
		readonly Dictionary<uint, ItemDefinition> _items = new Dictionary<uint, ItemDefinition>();

		public static ItemDefined GetInstance()
		{
			if (_instance == null)
			{
				_instance = new ItemDefined();
				foreach (ItemDefinition def in ConfigLoader.Load<ItemDefinition>("Item"))
				{
					_instance._items[def.id] = def;
				}
			}
			return _instance;
		}

		public ItemDefinition GetItemDefinition(uint id)
		{
			ItemDefinition def;
			return _items.TryGetValue(id, out def) ? def : null;
		}

		/// <summary>The item's shown name, or "" for an unknown item.</summary>
		public string GetItemName(uint id)
		{
			ItemDefinition def = GetItemDefinition(id);
			// The record's name is a text key: LangDefined.GetText turns it into shown text, or
			// returns the key itself when the text table lacks it.
			return def == null ? "" : LangDefined.GetText(def.name);
		}
	}
}
