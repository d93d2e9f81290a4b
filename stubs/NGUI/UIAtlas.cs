// Stand-in for NGUI: UIAtlas, a sprite atlas asset (holds no art here).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
