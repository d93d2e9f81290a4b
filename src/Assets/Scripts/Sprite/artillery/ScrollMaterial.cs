/*
 * Scrolls the renderer's texture offset by scrollSpeed per second of scaled time; the default
 * moves it down by 1 each second.
 */
using UnityEngine;

/// <summary>
/// 滚动材质的贴图偏移(激光子弹的流动效果)
/// </summary>
public class ScrollMaterial : MonoBehaviour
{
    public Vector2 scrollSpeed = new Vector2(0f, -1f);
    private Vector2 m_Offset;

    void Update()
    {
        m_Offset += scrollSpeed * Time.deltaTime;
        Renderer render = GetComponent<Renderer>();
        if (render != null && render.sharedMaterial != null)
            render.material.mainTextureOffset = m_Offset;
    }
}
