/*
 * Eases toward the target plus an offset each late update, keeping its own z; rate 10 closes a
 * sixth of the gap per frame at 60 fps.
 */
using UnityEngine;

/// <summary>
/// 跟随目标(宠物跟随英雄)，保持偏移，带一点滞后
/// </summary>
public class Following : MonoBehaviour
{
    private const float FOLLOW_RATE = 10f;
    public Transform followTarget;
    public Vector3 offset;

    void LateUpdate()
    {
        if (followTarget == null)
            return;
        Vector3 pos = transform.position;
        Vector3 target = followTarget.position + offset;
        target.z = pos.z;
        transform.position = Vector3.Lerp(pos, target, FOLLOW_RATE * Time.deltaTime);
    }
}
