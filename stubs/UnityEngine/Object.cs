// Stand-in for Unity's engine: UnityEngine.Object (fake null, Instantiate as a deep copy of the hierarchy, deferred Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal readonly int m_Id = ++s_NextId;
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        /// <summary>复制整个层级: 每个组件新建实例后拷贝字段, 指向层级内部的引用改指副本</summary>
        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject or a Component can be copied here, and any other Object fails this
            // cast with an InvalidCastException. Unity's Instantiate accepts any Object.
            GameObject go = (original as GameObject) ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(go, null, map, pairs);
            copy.name = go.name + "(Clone)";
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            EngineHost.Register(copy);
            GameObject.Refresh(copy);
            return (Object)map[original];
        }

        /// <summary>在本帧末尾销毁</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) EngineHost.s_PendingDestroy.Add(obj);
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, true);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.m_Tag = src.m_Tag;
            dst.m_Layer = src.m_Layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component n = dst.AddComponentQuiet(c.GetType());
                if (c is Behaviour) ((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            if (parent != null) dst.transform.SetParentQuiet(parent);
            Transform st = src.transform, dt = dst.transform;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalEuler = st.m_LocalEuler;
            dt.m_LocalScale = st.m_LocalScale;
            foreach (Transform child in st.m_Children) CloneTree(child.gameObject, dt, map, pairs);
            return dst;
        }

        static bool IsEngineAssembly(Assembly a) { return a == typeof(Object).Assembly || a.GetName().Name == "Stubs"; }

        /// <summary>引擎/插件类型的全部字段, 游戏类型的公有字段; 基础簿记类型的字段不拷贝</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) break;
                bool all = IsEngineAssembly(t.Assembly) || !(src is Object);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of game scripts stay at their defaults in the copy even when
                    // they are marked SerializeField. Unity would copy those fields.
                    if ((!all && !f.IsPublic) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    object v = f.GetValue(src);
                    if (Serialized(v == null ? f.FieldType : v.GetType())) f.SetValue(dst, CopyValue(v, map));
                }
            }
        }

        /// <summary>Unity 会序列化的类型: 值类型, 字符串, 引擎对象, 这些的数组/List, 可序列化的普通类</summary>
        static bool Serialized(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || IsEngineAssembly(t.Assembly);
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object copy)) return copy;
            if (v is Object) return v;
            if (v is IList)
            {
                IList src = (IList)v, l = v is Array ? (IList)((Array)v).Clone() : (IList)Activator.CreateInstance(v.GetType());
                for (int i = 0; i < src.Count; i++)
                {
                    if (v is Array) l[i] = CopyValue(src[i], map); else l.Add(CopyValue(src[i], map));
                }
                return l;
            }
            copy = RuntimeHelpers.GetUninitializedObject(v.GetType());
            // The map keeps shared references shared, and a null field stays null in the copy.
            // Unity serializes plain classes by value, so shared objects become separate copies
            // and null fields get a new instance.
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.m_Destroyed, bn = b is null || b.m_Destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.m_Destroyed; }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_Destroyed; }
        public override int GetHashCode() { return m_Id; }
    }
}
