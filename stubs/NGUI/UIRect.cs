// Stand-in for NGUI's UIRect: the base of widgets and panels, with an alpha.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	float _alpha = 1f;

	public virtual float alpha
	{
		get { return _alpha; }
		set { _alpha = value; }
	}
}
