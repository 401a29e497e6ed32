// Stand-in for NGUI's UITweener: a tween from one value to another; playing it sets the end value at once.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// Sets the start value.
	public void ResetToBeginning()
	{
		Sample(0f);
	}

	/// Finishes at once at the end value.
	public void PlayForward()
	{
		Sample(1f);
	}

	protected abstract void Sample(float factor);
}
