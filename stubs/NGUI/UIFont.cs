// Stand-in for NGUI: UIFont, a font asset (holds no glyphs here).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
