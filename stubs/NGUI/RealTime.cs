// Stand-in for NGUI: RealTime, time that ignores Time.timeScale (the engine's simulated real-time clock).
using UnityEngine;

public class RealTime : MonoBehaviour
{
    private static float s_Stamp;
    private static int s_StampFrame;
    private static float s_Delta;

    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }

    /// <summary>
    /// 每帧经过的真实时间（自上次读取以来的平均值）
    /// </summary>
    public static float deltaTime
    {
        get
        {
            int frame = Time.frameCount;
            if (frame < s_StampFrame)
            {
                s_StampFrame = 0;
                s_Delta = 0f;
            }
            if (frame != s_StampFrame)
            {
                float now = Time.realtimeSinceStartup;
                s_Delta = s_StampFrame == 0 ? now / frame : (now - s_Stamp) / (frame - s_StampFrame);
                s_Stamp = now;
                s_StampFrame = frame;
            }
            return s_Delta;
        }
    }
}
