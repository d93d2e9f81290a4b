// Stand-in for NGUI: UIScrollView, a draggable view telling when a drag ends.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;
}
