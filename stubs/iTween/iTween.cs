// Stand-in for iTween: MoveTo / MoveAdd as a component moving its object over simulated time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutSine,
        easeInOutSine,
        easeInOutCirc,
    }

    public enum LoopType
    {
        none,
        pingPong,
    }

    public bool isRunning = true;
    private bool m_IsAdd;
    private bool m_HasX;
    private bool m_HasY;
    private Vector3 m_Target;
    private float m_Speed;
    private string m_OnComplete;
    private GameObject m_OnCompleteTarget;
    private bool m_IsLocal;
    private bool m_Started;
    private float m_Elapsed;
    private float m_Delay;
    private float m_Time;
    private Vector3 m_Amount;
    private Vector3 m_Applied;
    private EaseType m_Ease;
    private LoopType m_Loop;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>
    /// 移动到 x/y 指定的位置（未给出的轴不动）
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    /// <summary>
    /// 在 x/y 方向上移动给定的距离
    /// </summary>
    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    private static void Launch(GameObject target, Hashtable args, bool isAdd)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.m_IsAdd == isAdd)
                Destroy(old);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.m_IsAdd = isAdd;
        // Of the target keys only x and y are read. The z and position keys, which iTween also
        // accepts, are ignored, so z never moves.
        tween.m_HasX = args.ContainsKey("x");
        tween.m_HasY = args.ContainsKey("y");
        tween.m_Target = new Vector3(GetFloat(args, "x", 0f), GetFloat(args, "y", 0f), 0f);
        tween.m_Speed = GetFloat(args, "speed", 0f);
        tween.m_Time = GetFloat(args, "time", 1f);
        tween.m_Delay = GetFloat(args, "delay", 0f);
        tween.m_IsLocal = args["islocal"] is bool && (bool)args["islocal"];
        tween.m_OnComplete = args["oncomplete"] as string;
        tween.m_OnCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
        // Without an easetype the tween is linear here, whereas iTween's default ease is
        // easeOutExpo.
        tween.m_Ease = args["easetype"] is EaseType ? (EaseType)args["easetype"] : EaseType.linear;
        tween.m_Loop = args["looptype"] is LoopType ? (LoopType)args["looptype"] : LoopType.none;
    }

    private static float GetFloat(Hashtable args, string key, float defaultValue)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : defaultValue;
    }

    private Vector3 Position
    {
        get { return m_IsLocal ? transform.localPosition : transform.position; }
        set
        {
            if (m_IsLocal)
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }

    private void Begin()
    {
        m_Started = true;
        Vector3 start = Position;
        m_Amount = m_IsAdd ? m_Target : new Vector3(m_HasX ? m_Target.x - start.x : 0f, m_HasY ? m_Target.y - start.y : 0f, 0f);
        if (m_Speed > 0f)
            m_Time = m_Amount.magnitude / m_Speed;
    }

    void Update()
    {
        if (!isRunning)
            return;
        m_Elapsed += Time.deltaTime;
        if (m_Elapsed < m_Delay)
            return;
        if (!m_Started)
            Begin();
        float t = m_Time > 0f ? (m_Elapsed - m_Delay) / m_Time : 1f;
        bool finished = false;
        if (m_Loop == LoopType.pingPong)
        {
            t -= 2f * (float)Math.Floor(t / 2f);
            if (t > 1f)
                t = 2f - t;
        }
        else if (t >= 1f)
        {
            t = 1f;
            finished = true;
        }
        Vector3 offset = m_Amount * Ease(t);
        Position += offset - m_Applied;
        m_Applied = offset;
        if (!finished)
            return;
        Destroy(this);
        if (m_OnComplete != null)
            m_OnCompleteTarget.SendMessage(m_OnComplete, null, SendMessageOptions.DontRequireReceiver);
    }

    private float Ease(float t)
    {
        switch (m_Ease)
        {
            case EaseType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeInOutSine:
                return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
            case EaseType.easeInOutCirc:
                return t < 0.5f ? (float)(1 - Math.Sqrt(1 - 4 * t * t)) / 2f : (float)(1 + Math.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t))) / 2f;
        }
        return t;
    }
}
