namespace Dalnoro.App.Fight
{
	using UnityEngine;

	/// <summary>The fight's scene object, with the resources it shows.</summary>
	public class FightScene : MonoBehaviour
	{
		public string resPath = "Scene/FightScene";

		GameObject _res;

		/// <summary>Loads the scene's resources again, in place of the ones it shows.</summary>
		public void RefreshRes()
		{
			if (_res)
			{
				Object.Destroy(_res);
			}
			_res = (GameObject)Object.Instantiate(Resources.Load<GameObject>(resPath), transform);
			Debug.Log("FightScene: resources refreshed from " + resPath);
		}
	}
}
