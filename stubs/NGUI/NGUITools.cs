// Stand-in for NGUI's NGUITools: adding a prefab's copy under an object, and showing or hiding children.
using UnityEngine;

public static class NGUITools
{
	/// Copies the prefab under the parent, active, keeping the prefab's name, at the parent's origin.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab, parent.transform);
		go.name = prefab.name;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.SetActive(true);
		return go;
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform child in go.transform)
		{
			child.gameObject.SetActive(state);
		}
	}
}
