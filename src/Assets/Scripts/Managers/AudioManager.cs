using UnityEngine;
/// <summary>
/// 声音管理：按设置（音乐开关、音量）记录当前背景音乐与音效（引擎替身不发声，无 AudioSource）
/// </summary>
public class AudioManager
{
    private byte m_CurBGM;
    private float m_BGMVolume;
    private string m_CurEOM;
    private bool m_IsEOMLoop;

    /// <summary>
    /// 播放背景音乐；音乐关闭时停止（当前为0）
    /// </summary>
    public void PlayBGM(byte bgmId, float volume)
    {
        RSettingData setting = Global.DataMgr.SettingData;
        m_CurBGM = setting.IsOpenBGM == 1 ? bgmId : (byte)0;
        m_BGMVolume = volume * setting.Volume;
    }

    public void PlayEOM(ushort eomId, bool isOneShot = true, bool isLoop = false)
    {
        PlayEOM(eomId.ToString(), isOneShot, isLoop);
    }

    /// <summary>
    /// 播放音效；音乐关闭时不播放，循环中的同一音效不重复播放
    /// </summary>
    public void PlayEOM(string eomName, bool isOneShot = true, bool isLoop = false)
    {
        if (Global.DataMgr.SettingData.IsOpenBGM != 1 || (m_IsEOMLoop && eomName == m_CurEOM))
        {
            return;
        }
        m_CurEOM = eomName;
        m_IsEOMLoop = isLoop;
    }

    /// <summary>
    /// 清除物体上的声音：声音不挂在物体上，无可清除
    /// </summary>
    public void CleanAudio(GameObject obj)
    {
    }
}
