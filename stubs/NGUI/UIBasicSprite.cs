// Stand-in for NGUI: UIBasicSprite, the base of UISprite and UITexture (fill amount).
public class UIBasicSprite : UIWidget
{
    private float m_FillAmount = 1f;

    public float fillAmount
    {
        get { return m_FillAmount; }
        set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}
