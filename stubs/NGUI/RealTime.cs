// Stand-in for NGUI: RealTime, time that ignores Time.timeScale (the engine's simulated real-time clock).
using UnityEngine;

public class RealTime : MonoBehaviour
{
    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }

    /// <summary>
    /// 每帧经过的真实时间 (模拟时钟每帧走一样长)
    /// </summary>
    public static float deltaTime
    {
        get { return Time.frameCount == 0 ? 0f : Time.realtimeSinceStartup / Time.frameCount; }
    }
}
