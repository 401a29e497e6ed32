// Stand-in for NGUI's UIScrollView: a dragged list; nothing moves, so resetting does nothing.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}
