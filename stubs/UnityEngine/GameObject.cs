// Stand-in for Unity's engine: GameObject (components by type, active state with OnEnable/OnDisable, tag, layer, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        /// <summary>预制体模板 (Resources 载入) 不在场景中, 不收消息</summary>
        internal bool m_Template;
        internal string m_Tag = "Untagged";
        internal int m_Layer;
        Transform m_Transform;

        public GameObject(string name) : this(name, false)
        {
            EngineHost.Register(this);
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_Template = template;
            m_Transform = (Transform)AddComponentQuiet(typeof(Transform));
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }
        /// <summary>
        /// Any tag string is accepted here, whereas Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public int layer { get { return m_Layer; } set { m_Layer = value; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Refresh(this);
        }

        internal Component AddComponentQuiet(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            Component c = AddComponentQuiet(typeof(T));
            if (c is MonoBehaviour) RefreshBehaviour((MonoBehaviour)c);
            return (T)c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components) if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components) if (c is T) list.Add((T)(object)c);
            foreach (Transform t in go.m_Transform.m_Children) Collect(t.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        /// <summary>按名字调用本物体每个脚本上的方法 (未激活的物体不收)</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (m_Destroyed || !activeInHierarchy) return;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed) received |= EngineHost.Call(c, methodName, value);
            }
            // A missing receiver is only written with Debug.Log, whereas Unity reports it as an
            // error.
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>按当前激活状态给整棵子树的脚本补发 Awake/OnEnable/OnDisable, 停掉未激活物体的协程</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.m_Template || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour) RefreshBehaviour((MonoBehaviour)c);
            }
            if (!go.activeInHierarchy) EngineHost.StopCoroutines(go, null, null);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) Refresh(t.gameObject);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            bool active = !go.m_Template && !go.m_Destroyed && !mb.m_Destroyed && go.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                EngineHost.Call(mb, "Awake", null);
            }
            bool on = active && mb.m_Enabled;
            if (on == mb.m_On) return;
            mb.m_On = on;
            EngineHost.Call(mb, on ? "OnEnable" : "OnDisable", null);
        }
    }
}
