/*
 * Forwards Unity's 2D trigger callbacks and an iTween completion message to C# events, so plain
 * classes can follow a GameObject's collisions and moves.
 */
using UnityEngine;

/// <summary>
/// 把显示对象上的碰撞消息和 iTween 移动结束消息转成事件
/// </summary>
public class EventDispatcher : MonoBehaviour
{
    public delegate void Trigger2DHandler(Collider2D c);
    public delegate void MoveCompleteHandler();

    public event Trigger2DHandler TriggerEnter;
    public event Trigger2DHandler TriggerStay;
    public event Trigger2DHandler TriggerExit;
    public event MoveCompleteHandler MoveComplete;

    void OnTriggerEnter2D(Collider2D c)
    {
        if (TriggerEnter != null)
            TriggerEnter(c);
    }

    void OnTriggerStay2D(Collider2D c)
    {
        if (TriggerStay != null)
            TriggerStay(c);
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (TriggerExit != null)
            TriggerExit(c);
    }

    /// <summary> iTween 的 oncomplete 消息 </summary>
    void OnItweenComplete()
    {
        // Unity finds this handler by name, so the oncomplete value given to iTween must match it;
        // nothing runs without a subscriber.
        if (MoveComplete != null)
            MoveComplete();
    }
}
