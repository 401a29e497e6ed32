namespace Dalnoro.App.Fight
{
	using System.Collections.Generic;
	using Dalnoro.App.Unit;
	using UnityEngine;

	/// <summary>The fight's scene object, with the resources it shows and its fighters, a child each.</summary>
	public class FightScene : MonoBehaviour
	{
		public string resPath = "Scene/FightScene";

		GameObject _res;
		readonly List<GameObject> _fighters = new List<GameObject>();

		/// <summary>Loads the scene's resources again, in place of the ones it shows.</summary>
		public void RefreshRes()
		{
			if (_res)
			{
				Object.Destroy(_res);
			}
			_res = Object.Instantiate(Resources.Load<GameObject>(resPath), transform);
			Debug.Log("FightScene: resources refreshed from " + resPath);
		}

		/// <summary>Shows the fighters in place of the ones shown: a unit ("Unit" and its cell) or a pet ("Pet" and its cell), drawn with the skin FightUnitManager gives it.</summary>
		public void SetFighters(List<FightUnitMobile> fighters)
		{
			foreach (GameObject go in _fighters)
			{
				Object.Destroy(go);
			}
			_fighters.Clear();
			foreach (FightUnitMobile fighter in fighters)
			{
				GameObject go = new GameObject((fighter is FightPetMobile ? "Pet" : "Unit") + fighter.cellIndex);
				go.transform.SetParent(transform, false);
				go.AddComponent<UISprite>().spriteName = FightUnitManager.GetFightUnitSkinId(0, fighter).ToString();
				_fighters.Add(go);
			}
		}
	}
}
