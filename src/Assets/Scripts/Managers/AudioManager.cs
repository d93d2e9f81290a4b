/*
 * Plays music and sound effects through two AudioSource components that are added to Main's
 * GameObject on first use. Apply creates them and copies the settings' music switch and volume
 * onto them. Update reapplies the settings every frame once music exists, so changes take effect
 * during playback. Sound effects are skipped entirely whenever the music switch is off.
 */
using UnityEngine;
/// <summary>
/// 声音管理：Main 物体上的两个声源（背景音乐循环；音效）按设置（音乐开关、音量）播放；Update 由 Main 每帧调用
/// </summary>
public class AudioManager
{
    private AudioSource m_Music;
    private AudioSource m_Effect;
    private float m_BGMVolume;

    /// <summary>
    /// 播放背景音乐，音量为 volume * 设置音量；音乐关闭时静音
    /// </summary>
    public void PlayBGM(byte bgmId, float volume)
    {
        m_BGMVolume = volume;
        Apply();
        // The path is built from the id, so id 2 loads "Audio/BGM2"; Resources.Load returns null
        // when nothing exists there.
        m_Music.clip = (AudioClip)Resources.Load("Audio/BGM" + bgmId, typeof(AudioClip));
        m_Music.Play();
    }

    public void PlayEOM(ushort eomId, bool isOneShot = true, bool isLoop = false)
    {
        PlayEOM(eomId.ToString(), isOneShot, isLoop);
    }

    /// <summary>
    /// 播放音效：单次播放，或在音效声源上（循环）播放；音乐关闭时不播放
    /// </summary>
    public void PlayEOM(string eomName, bool isOneShot = true, bool isLoop = false)
    {
        if (Global.DataMgr.SettingData.IsOpenBGM != 1)
        {
            return;
        }
        Apply();
        AudioClip clip = (AudioClip)Resources.Load("Audio/" + eomName, typeof(AudioClip));
        if (isOneShot)
        {
            // PlayOneShot layers the clip over anything the effect source is already playing,
            // while the path below replaces that source's clip.
            m_Effect.PlayOneShot(clip, 1f);
            return;
        }
        m_Effect.clip = clip;
        m_Effect.loop = isLoop;
        m_Effect.Play();
    }

    /// <summary>
    /// 停止物体上的声源
    /// </summary>
    public void CleanAudio(GameObject obj)
    {
        foreach (AudioSource source in obj.GetComponents<AudioSource>())
        {
            source.Stop();
        }
    }

    public void Update()
    {
        if (m_Music != null)
        {
            Apply();
        }
    }

    /// <summary>
    /// 首次使用（或场景重建后）在 Main 物体上创建声源；按设置静音音乐、设定音量
    /// </summary>
    private void Apply()
    {
        if (m_Music == null)
        {
            m_Music = Main.Instance.gameObject.AddComponent<AudioSource>();
            m_Music.loop = true;
            m_Effect = Main.Instance.gameObject.AddComponent<AudioSource>();
        }
        RSettingData setting = Global.DataMgr.SettingData;
        m_Music.mute = setting.IsOpenBGM != 1;
        // Example: a track started with volume 0.5 under a setting of 0.8 plays at 0.4.
        m_Music.volume = m_BGMVolume * setting.Volume;
        m_Effect.volume = setting.Volume;
    }
}
