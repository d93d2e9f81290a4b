// Stand-in for NGUI: UIToggle, a check box holding its state.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool value { get; set; }
}
