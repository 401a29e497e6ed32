namespace Dalnoro.App
{
	using System;
	using System.Linq;
	using Dalnoro.App.Pet;
	using Dalnoro.Defined;
	using UnityEngine;

	/// <summary>
	/// The pet slot of a formation team: the pet's head icon and uid (0 when empty). Another team's
	/// pet slot dropped on it calls onDrop(that slot, this).
	/// </summary>
	public class ArenaPetIconItem : MonoBehaviour
	{
		public ulong uid;
		/// <summary>The team (0-based) whose pet slot it is.</summary>
		public int index;

		public Action<ArenaPetIconItem, ArenaPetIconItem> onDrop;

		void Awake()
		{
			UIEventListener.Get(gameObject).onDrop = (go, dragged) =>
			{
				ArenaPetIconItem source = dragged.GetComponents<ArenaPetIconItem>().FirstOrDefault();
				if (source != null)
				{
					onDrop?.Invoke(source, this);
				}
			};
		}

		public void InitPet(string headIconId)
		{
			GetComponent<UISprite>().spriteName = headIconId;
		}

		public void InitPet(PetInfo pet)
		{
			InitPet(PetUpgradeDefined.GetInstance().GetPetDefinitionById(pet.petId).icon);
		}

		public void SetUid(ulong petUid)
		{
			uid = petUid;
		}

		/// <summary>Empties the slot.</summary>
		public void Clear()
		{
			uid = 0;
			InitPet("");
		}
	}
}
