namespace Dalnoro.App.UI
{
	using Dalnoro.App.Pet;
	using Dalnoro.Defined;
	using UnityEngine;

	/// <summary>The icon of an item, hero or pet: its sprite, and a number below it.</summary>
	public class CommonIcon : MonoBehaviour
	{
		UISprite _icon;
		UILabel _num;

		void Awake()
		{
			_icon = GetComponent<UISprite>() ?? gameObject.AddComponent<UISprite>();
			Transform num = transform.Find("Num");
			if (num == null)
			{
				num = new GameObject("Num").transform;
				num.SetParent(transform, false);
			}
			_num = num.GetComponent<UILabel>() ?? num.gameObject.AddComponent<UILabel>();
		}

		public void Show(string spriteName, string num)
		{
			_icon.spriteName = spriteName;
			_num.text = num;
		}

		/// <summary>The size; resizeBorder is the border's flag, which this icon, drawn without one, ignores.</summary>
		public void SetSize(int width, int height, bool resizeBorder = false)
		{
			_icon.width = width;
			_icon.height = height;
		}

		/// <summary>Shows the count got below the icon.</summary>
		public void SetGetNum(long count)
		{
			_num.text = count.ToString();
		}

		/// <summary>Shows the pet's icon and level.</summary>
		public void InitPet(PetInfo pet)
		{
			Show(PetUpgradeDefined.GetInstance().GetPetDefinitionById(pet.petId).icon, "Lv." + pet.level);
		}

		/// <summary>The corner of the icon that its tips open at.</summary>
		public enum OpenMode
		{
			BottomLeft,
		}

		/// <summary>Whether a touch on the icon shows its tips.</summary>
		public bool isTrigger;

		/// <summary>The "Select" mark over the icon (a reward claimed).</summary>
		public bool isSelect
		{
			get
			{
				Transform select = transform.Find("Select");
				return select != null && select.gameObject.activeSelf;
			}
			set
			{
				Transform select = transform.Find("Select");
				if (select == null)
				{
					select = new GameObject("Select").transform;
					select.SetParent(transform, false);
				}
				select.gameObject.SetActive(value);
			}
		}

		/// <summary>The look of an icon without its frame's glow.</summary>
		public const int ICON_TYPE_2 = 2;

		/// <summary>Whether the frame is shown.</summary>
		public bool isShowBorder = true;

		/// <summary>The number shown below the icon.</summary>
		public string numLabel
		{
			set { _num.text = value; }
		}
	}
}
