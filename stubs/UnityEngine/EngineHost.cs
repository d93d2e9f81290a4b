// Stand-in for Unity's engine: the player loop (not a Unity API) - scene list, fixed 1/60 s frames, messages by name, coroutines, Invoke timers, 2D triggers, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        const double Step = 1.0 / 60;
        const double Eps = 1e-6;

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Time;
            public float Rate;
            public bool Cancelled;
        }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static Dictionary<long, BoxCollider2D[]> s_Contacts = new Dictionary<long, BoxCollider2D[]>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly HashSet<string> s_Logged = new HashSet<string>();
        static double s_Time;
        static string s_PersistentDataPath;

        /// <summary>Application.Quit 被调用过</summary>
        public static bool QuitRequested;
        /// <summary>消息/协程里抛出的异常 (像 Unity 一样记录后继续运行)</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static string PersistentDataPath
        {
            get
            {
                return s_PersistentDataPath ?? (s_PersistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "VerticalShooter"));
            }
            set { s_PersistentDataPath = value; PlayerPrefs.Forget(); }
        }

        /// <summary>清空场景, 时钟归零, 清空输入</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects) MarkDestroyed(go);
            s_Objects.Clear();
            s_PendingDestroy.Clear();
            s_Invokes.Clear();
            s_Coroutines.Clear();
            s_Contacts.Clear();
            s_Time = 0;
            Time.s_Time = Time.s_DeltaTime = Time.s_Realtime = 0;
            Time.s_TimeScale = 1;
            Time.s_FrameCount = 0;
            Input.s_Keys.Clear();
            Resources.s_Cache.Clear();
            PlayerPrefs.Forget();
            // Random is reseeded with 1 on each reset, so runs repeat exactly, unlike Unity, which
            // picks a different seed at each launch.
            Random.s_Rng = new System.Random(1);
            Exceptions.Clear();
            QuitRequested = false;
        }

        /// <summary>退出时像 Unity 的播放器一样停用场景里的物体, 脚本收到 OnDisable</summary>
        public static void DisableScene()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null) go.SetActive(false);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Step);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>一帧: Start, Update, 协程, Invoke, LateUpdate, 触发消息, 延迟的 Destroy</summary>
        public static void Frame()
        {
            // Each frame is a fixed 1/60 s scaled by timeScale, and FixedUpdate is never sent,
            // unlike Unity, which measures real frame time and calls FixedUpdate on its own fixed
            // step.
            Time.s_FrameCount++;
            Time.s_DeltaTime = (float)Step * Time.s_TimeScale;
            s_Time += Step * Time.s_TimeScale;
            Time.s_Time = (float)s_Time;
            // Real time is counted as frames times 1/60 s rather than read from the wall clock as
            // in Unity, so 120 frames always give 2 s, whatever timeScale is.
            Time.s_Realtime = (float)(Time.s_FrameCount * Step);

            ForEachBehaviour(mb => { if (!mb.m_Started) { mb.m_Started = true; Call(mb, "Start", null); } });
            ForEachBehaviour(mb =>
            {
                if (!mb.m_Started) { mb.m_Started = true; Call(mb, "Start", null); }
                if (mb.m_On) Call(mb, "Update", null);
            });
            // Besides WaitForSeconds and a nested coroutine, any yielded value resumes on the next
            // frame, whereas Unity gives other yield instructions, such as WaitForEndOfFrame,
            // their own timing.
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy) c.m_Done = true;
                else if (c.m_Wait is WaitForSeconds ? s_Time + Eps >= c.m_ResumeTime
                    : c.m_Wait is Coroutine ? ((Coroutine)c.m_Wait).m_Done : Time.s_FrameCount > c.m_StartFrame) Advance(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (InvokeEntry i in s_Invokes.ToArray())
            {
                if (i.Cancelled || i.Owner.m_Destroyed || s_Time + Eps < i.Time) { i.Cancelled |= i.Owner.m_Destroyed; continue; }
                if (i.Rate < 0) i.Cancelled = true;
                else i.Time += i.Rate;
                Call(i.Owner, i.Method, null);
            }
            s_Invokes.RemoveAll(i => i.Cancelled);
            ForEachBehaviour(mb => { if (mb.m_Started) Call(mb, "LateUpdate", null); });
            Triggers();
            while (s_PendingDestroy.Count > 0)
            {
                Object[] due = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in due) DestroyNow(o);
            }
            s_Objects.RemoveAll(go => go.m_Destroyed);
        }

        static void ForEachBehaviour(Action<MonoBehaviour> action)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_On && !mb.m_Destroyed) action(mb);
                }
            }
        }

        internal static void Register(GameObject go)
        {
            go.m_Template = false;
            s_Objects.Add(go);
            foreach (Transform t in go.transform.m_Children) Register(t.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
        }

        static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            GameObject go = o as GameObject;
            if (go != null && go.m_Template) return;
            Component[] comps = go != null ? go.GetComponentsInChildren<Component>(true) : new[] { (Component)o };
            foreach (Component c in comps)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                if (mb.m_On) { mb.m_On = false; Call(mb, "OnDisable", null); }
                if (mb.m_Awoken) Call(mb, "OnDestroy", null);
            }
            if (go == null)
            {
                if (o is Transform) return;
                ((Component)o).m_GameObject.m_Components.Remove((Component)o);
                o.m_Destroyed = true;
                return;
            }
            go.transform.SetParentQuiet(null);
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) MarkDestroyed(t.gameObject);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!s_Methods.TryGetValue(type, out var table)) s_Methods[type] = table = new Dictionary<string, MethodInfo>();
            if (table.TryGetValue(name, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                }
            }
            return table[name] = m;
        }

        /// <summary>按名字调用方法 (任意访问级别, 0 或 1 个参数); 返回 IEnumerator 的当协程启动. 返回是否找到方法</summary>
        internal static bool Call(Object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r, null);
            }
            catch (Exception e)
            {
                LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
            return true;
        }

        static void LogException(Exception e)
        {
            Exceptions.Add(e);
            // Each distinct exception, by type, message and stack trace, is printed to standard
            // error only once, while Unity logs every occurrence; the Exceptions list still
            // receives all of them.
            if (s_Logged.Add(e.GetType() + e.Message + e.StackTrace)) Console.Error.WriteLine(e);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = mb, Method = name, Time = s_Time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry i in s_Invokes) if (i.Owner == mb && (name == null || i.Method == name)) i.Cancelled = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = mb, m_Routine = routine, m_Name = name };
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>运行到下一个 yield, 记下要等的东西</summary>
        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (c.m_Done) return;
            if (!more)
            {
                c.m_Done = true;
                foreach (Coroutine w in s_Coroutines.ToArray()) if (w.m_Wait == c && !w.m_Done) Advance(w);
                return;
            }
            c.m_Wait = c.m_Routine.Current;
            c.m_StartFrame = Time.s_FrameCount;
            if (c.m_Wait is WaitForSeconds) c.m_ResumeTime = s_Time + ((WaitForSeconds)c.m_Wait).m_Seconds;
        }

        /// <summary>停协程: 某物体上的全部, 或某脚本上的 (可按启动时的名字)</summary>
        internal static void StopCoroutines(GameObject go, MonoBehaviour mb, string name)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (go != null ? c.m_Owner.m_GameObject == go : c.m_Owner == mb && (name == null || c.m_Name == name)) c.m_Done = true;
            }
        }

        internal static void StopCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (c.m_Owner == mb && c.m_Routine == routine) c.m_Done = true;
            }
        }

        /// <summary>重叠的启用 BoxCollider2D (至少一个 isTrigger) 之间发 OnTriggerEnter2D/Stay2D/Exit2D</summary>
        static void Triggers()
        {
            var boxes = new List<KeyValuePair<BoxCollider2D, Rect>>();
            foreach (GameObject go in s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    BoxCollider2D b = c as BoxCollider2D;
                    if (b == null || !b.m_Enabled) continue;
                    // The box ignores the object's rotation, unlike Unity's collider, which turns
                    // with the transform.
                    Vector3 s = go.transform.lossyScale, p = go.transform.position;
                    float w = Math.Abs(b.size.x * s.x), h = Math.Abs(b.size.y * s.y);
                    float cx = p.x + b.center.x * s.x, cy = p.y + b.center.y * s.y;
                    boxes.Add(new KeyValuePair<BoxCollider2D, Rect>(b, new Rect(cx - w / 2, cy - h / 2, w, h)));
                }
            }
            boxes.Sort((a, b) => a.Value.x.CompareTo(b.Value.x));
            var now = new Dictionary<long, BoxCollider2D[]>();
            for (int i = 0; i < boxes.Count; i++)
            {
                Rect r = boxes[i].Value;
                for (int j = i + 1; j < boxes.Count && boxes[j].Value.x < r.x + r.width; j++)
                {
                    BoxCollider2D a = boxes[i].Key, b = boxes[j].Key;
                    Rect q = boxes[j].Value;
                    // A pair needs only one trigger box; Unity also requires a Rigidbody2D on one
                    // side before it sends trigger messages, which is not checked here.
                    if (a.m_GameObject == b.m_GameObject || !(a.isTrigger || b.isTrigger) || q.y >= r.y + r.height || r.y >= q.y + q.height) continue;
                    if (a.m_Id > b.m_Id) { BoxCollider2D t = a; a = b; b = t; }
                    now[((long)a.m_Id << 32) | (uint)b.m_Id] = new[] { a, b };
                }
            }
            var old = s_Contacts;
            s_Contacts = now;
            foreach (var kv in now) SendTrigger(old.ContainsKey(kv.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D", kv.Value);
            foreach (var kv in old) if (!now.ContainsKey(kv.Key)) SendTrigger("OnTriggerExit2D", kv.Value);
        }

        static void SendTrigger(string message, BoxCollider2D[] pair)
        {
            for (int k = 0; k < 2; k++)
            {
                GameObject go = pair[k].m_GameObject;
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour && !c.m_Destroyed) Call(c, message, pair[1 - k]);
                }
            }
        }
    }
}
