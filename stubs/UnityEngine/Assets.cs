// Stand-in for Unity's engine: assets (TextAsset, Material, Texture, Sprite, AudioClip, AssetBundle), Resources.Load and WWW over local files.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; }
    }

    /// <summary>声音片段: 没有声音文件, Resources.Load 载入为 null</summary>
    public class AudioClip : Object
    {
    }

    public class AssetBundle : Object
    {
        /// <summary>没有资源包: 总是找不到</summary>
        public Object Load(string name, Type type) { return null; }
    }

    /// <summary>Resources.Load: .layout 成为预制体模板 (见 LayoutLoader), .bytes/.txt 成为 TextAsset, 缺的美术资源为空物体占位</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, null); }

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            if (type == null || type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".bytes", ".txt" })
                {
                    if (!File.Exists(file + ext)) continue;
                    if (!s_Cache.TryGetValue(path + ext, out Object t)) s_Cache[path + ext] = t = new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file + ext) };
                    return t;
                }
            }
            if (type != null && type != typeof(Object) && type != typeof(GameObject) && type != typeof(Transform)) return null;
            if (!s_Cache.TryGetValue(path, out Object o))
            {
                s_Cache[path] = o = File.Exists(file + ".layout") ? LayoutLoader.Load(file + ".layout") : new GameObject(Path.GetFileName(path), true);
            }
            return type == typeof(Transform) ? ((GameObject)o).transform : o;
        }

        /// <summary>
        /// This stub unloads nothing, unlike Unity, which frees the assets no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    /// <summary>只读本地文件: "jar:file://&lt;dataPath&gt;!/assets/&lt;f&gt;" 读 &lt;dataPath&gt;/StreamingAssets/&lt;f&gt;</summary>
    public sealed class WWW : IDisposable
    {
        public string error { get; private set; }
        public byte[] bytes { get; private set; }

        /// <summary>
        /// This stub reads the whole file at once in the constructor, unlike Unity, where WWW loads
        /// asynchronously.
        /// </summary>
        public WWW(string url)
        {
            string file = url.Substring("jar:file://".Length).Replace("!/assets/", "/StreamingAssets/");
            if (File.Exists(file)) bytes = File.ReadAllBytes(file);
            else error = "file not found: " + file;
        }

        public void Dispose() { bytes = null; }
    }
}
