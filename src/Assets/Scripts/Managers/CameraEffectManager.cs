/*
 * Shakes one camera at a time by jittering its local position around where it stood when the shake
 * began. Starting a new shake first restores any running one, so the saved origin is never a
 * shaken position. Timing uses realtimeSinceStartup, so a shake still ends on time while timeScale
 * is 0.
 */
using UnityEngine;
/// <summary>
/// 镜头震动：在 time 秒内让主镜头或UI镜头在 ±x、±y 范围内抖动，结束后复位（Update 由 Main 每帧调用）
/// </summary>
public class CameraEffectManager
{
    private Transform m_ShakeTrans;
    private Vector3 m_OriginPos;
    private float m_ShakeX;
    private float m_ShakeY;
    private float m_EndTime;

    public void StartShakeEffect(float x, float y, float time)
    {
        StartShake(Global.MainCamera.transform, x, y, time);
    }

    public void StartUICameraShakeEffect(float x, float y, float time)
    {
        StartShake(Global.UICamera.transform, x, y, time);
    }

    private void StartShake(Transform trans, float x, float y, float time)
    {
        StopShakeEffect();
        m_ShakeTrans = trans;
        m_OriginPos = trans.localPosition;
        m_ShakeX = x;
        m_ShakeY = y;
        m_EndTime = Time.realtimeSinceStartup + time;
    }

    public void StopShakeEffect()
    {
        if (m_ShakeTrans != null)
        {
            m_ShakeTrans.localPosition = m_OriginPos;
            m_ShakeTrans = null;
        }
    }

    public void Update()
    {
        if (m_ShakeTrans == null)
        {
            return;
        }
        if (Time.realtimeSinceStartup >= m_EndTime)
        {
            StopShakeEffect();
            return;
        }
        // A fresh offset is picked each frame; with x of 5 the camera's x lands between origin-5
        // and origin+5, while z stays fixed.
        m_ShakeTrans.localPosition = new Vector3(m_OriginPos.x + Random.Range(-m_ShakeX, m_ShakeX), m_OriginPos.y + Random.Range(-m_ShakeY, m_ShakeY), m_OriginPos.z);
    }
}
