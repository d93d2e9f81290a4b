// Stand-in for NGUI: UIInput, a text input field.
using UnityEngine;

public class UIInput : MonoBehaviour
{
}
