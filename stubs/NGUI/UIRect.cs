// Stand-in for NGUI's UIRect: the base of widgets and panels.
using UnityEngine;

public class UIRect : MonoBehaviour
{
}
