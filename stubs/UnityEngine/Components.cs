// Stand-in for Unity's engine: built-in components (colliders, renderers, particles, animator, camera, audio source); they hold state, nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    /// <summary>触发检测用: 世界位置 + center*lossyScale 为中心, size*lossyScale 的轴对齐矩形</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 center { get; set; }
    }

    public class BoxCollider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get; set; }
        Material m_Instance;

        /// <summary>本渲染器自己的材质: 共享材质不是它自己的副本时, 先复制一份换上</summary>
        public Material material
        {
            get
            {
                // The instance copies only the name and mainTextureOffset, whereas Unity's
                // material getter copies every property of the shared material.
                if (sharedMaterial != null && sharedMaterial != m_Instance)
                    sharedMaterial = m_Instance = new Material { name = sharedMaterial.name + " (Instance)", mainTextureOffset = sharedMaterial.mainTextureOffset };
                return sharedMaterial;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        internal readonly List<Vector3> m_Positions = new List<Vector3>();
        internal float m_StartWidth = 1, m_EndWidth = 1;

        public bool useWorldSpace { get; set; } = true;

        public void SetPosition(int index, Vector3 position)
        {
            while (m_Positions.Count <= index) m_Positions.Add(Vector3.zero);
            m_Positions[index] = position;
        }

        public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
    }

    public class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1;

        /// <summary>
        /// Play and Clear do nothing here, whereas Unity starts emitting particles and removes live
        /// ones.
        /// </summary>
        public void Play() { }
        public void Clear() { }
    }

    /// <summary>声源: 记录所放的片段、音量、循环、静音与是否在放; 没有声音数据, PlayOneShot 即刻放完</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public struct AnimationInfo
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex) { return new AnimationInfo[0]; }
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
    }

    /// <summary>正交相机; main 为挂在 "MainCamera" 标签物体上的启用相机</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        /// <summary>
        /// The screen is fixed at 480 by 800 pixels, whereas a Unity camera uses its real pixel
        /// size; with orthographicSize 5, one pixel is 10/800 world units.
        /// </summary>
        const int pixelWidth = 480, pixelHeight = 800;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.s_Objects)
                {
                    if (go.m_Tag != "MainCamera" || go.m_Destroyed || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>屏幕像素到世界: 屏幕中心对准相机位置, 屏幕高度对应 2*orthographicSize</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, c.z + p.z);
        }
    }
}
