// Stand-in for NGUI: UISprite, a sprite widget naming its atlas and sprite, with its fill amount.
public class UISprite : UIWidget
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; }
    public float fillAmount { get; set; } = 1f;
}
