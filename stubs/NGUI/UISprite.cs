// Stand-in for NGUI: UISprite, a sprite widget naming its atlas and sprite.
public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; }
}
