// Stand-in for Unity's engine: Component, Behaviour and MonoBehaviour (Invoke, coroutines), plus the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        /// <summary>Unity 4 的 renderer 快捷属性; 粒子系统总带一个渲染器</summary>
        public Renderer renderer
        {
            get
            {
                Renderer r = m_GameObject.GetComponent<Renderer>();
                return r == null && this is ParticleSystem ? (Renderer)m_GameObject.AddComponentQuiet(typeof(Renderer)) : r;
            }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName, null); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour) GameObject.RefreshBehaviour((MonoBehaviour)this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_On;
        internal bool m_Started;

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineHost.FindMethod(GetType(), methodName);
            if (m == null) { Debug.Log("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return EngineHost.StartCoroutine(this, routine, methodName);
        }

        /// <summary>停止本脚本上以该名字启动的协程</summary>
        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(null, this, methodName); }
        /// <summary>停止本脚本上运行这个迭代器的协程</summary>
        public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutine(this, routine); }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(null, this, null); }
    }

    /// <summary>正在运行的协程; yield 它会等到它结束</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Name;
        internal bool m_Done;
        internal object m_Wait;
        internal double m_ResumeTime;
        internal int m_StartFrame;
    }

    public sealed class WaitForSeconds
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// AsyncOperation has no members in this stub, while Unity's class exposes members such as
    /// isDone and progress.
    /// </summary>
    public class AsyncOperation
    {
    }
}
