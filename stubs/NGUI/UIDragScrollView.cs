// Stand-in for NGUI's UIDragScrollView: lets a drag on its object move a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
