// Stand-in for NGUI: UICenterOnChild, centres its scroll view on a child and remembers it.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
    }
}
