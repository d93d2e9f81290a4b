// Stand-in for NGUI: UILabel, a text widget holding its text and outline colour.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
    public Color effectColor { get; set; } = Color.black;
}
