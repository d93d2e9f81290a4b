// Stand-in for NGUI: UIRect, the base of every NGUI rectangle (widgets).
using UnityEngine;

public class UIRect : MonoBehaviour
{
}
