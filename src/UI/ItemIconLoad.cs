/*
 * Puts an item's icon name on the object's UISprite by item id, or blanks it.
 */
namespace Dalnoro.UI
{
	using Dalnoro.Defined;
	using UnityEngine;

	/// <summary>Shows an item's icon on its object's sprite.</summary>
	public class ItemIconLoad : MonoBehaviour
	{
		public void Init(uint itemId)
		{
			ItemDefinition def = ItemDefined.GetInstance().GetItemDefinition(itemId);
			// An id with no item definition gets the same blank sprite name as Clear.
			GetComponent<UISprite>().spriteName = def != null ? def.icon : "";
		}

		public void Clear()
		{
			GetComponent<UISprite>().spriteName = "";
		}
	}
}
