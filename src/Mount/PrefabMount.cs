namespace Dalnoro.Mount
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>The prefabs mounted on a panel for it to copy (its rows, tabs...), by name.</summary>
	public class PrefabMount : MonoBehaviour
	{
		readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

		/// <summary>The mounted prefab of that name (loaded from "UI/name" the first time).</summary>
		public GameObject GetGameObject(string name)
		{
			GameObject prefab;
			if (!_prefabs.TryGetValue(name, out prefab))
			{
				prefab = Resources.Load<GameObject>("UI/" + name);
				_prefabs[name] = prefab;
			}
			return prefab;
		}
	}
}
