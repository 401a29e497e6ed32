// Stand-in for NGUI's UIProgressBar: a bar whose value is kept between 0 and 1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float _value = 1f;

	/// A NaN value is kept as 0.
	public float value
	{
		get { return _value; }
		set { _value = float.IsNaN(value) ? 0f : Mathf.Clamp01(value); }
	}
}
