// Stand-in for NGUI: EventDelegate, a callback given as a delegate or as a MonoBehaviour and a method name.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds a callback as a delegate, or as a component plus a method name looked up by reflection.
/// Only parameterless methods are found in this stub, whereas NGUI delegates can take parameters.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    private Callback m_Callback;

    /// <summary>
    /// 回调属于某个组件时记下组件和方法名（可随实例化复制）
    /// </summary>
    public EventDelegate(Callback call)
    {
        target = call.Target as MonoBehaviour;
        if (target != null)
            methodName = call.Method.Name;
        else
            m_Callback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (m_Callback != null)
        {
            m_Callback();
            return;
        }
        if (target == null)
            return;
        MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (method != null)
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    private bool Same(EventDelegate other)
    {
        if (m_Callback != null)
            return m_Callback.Equals(other.m_Callback);
        return other.m_Callback == null && target == other.target && methodName == other.methodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate del in list.ToArray())
            del.Execute();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        return list.Find(d => d.Same(del)) ?? Add(list, del);
    }

    /// <summary>
    /// 已有相同回调时不重复添加
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, EventDelegate del)
    {
        if (!list.Exists(d => d.Same(del)))
            list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        return list.RemoveAll(d => d.Same(del)) > 0;
    }
}
