// Stand-in for NGUI: UIGrid, lays out its children in a grid (the layouts place them).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
}
