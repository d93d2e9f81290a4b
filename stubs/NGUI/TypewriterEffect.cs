// Stand-in for NGUI: TypewriterEffect, the speed a label's text is typed out at.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
}
