/*
 * Keeps an ordered list of Layer containers indexed by LayerType and places each layer at a depth
 * inside the camera's clip range. Two instances, world and UI, are created on first use. Both
 * share the static list, so CreateDefaultLayers must run before CreateDefaultUILayers: that makes
 * the world layers indices 0–9 and the UI layers 10–13. The remaining methods scan the NPC and
 * NPC-bullet layers to kill monsters, switch their shooting or turn bullets into coins. Update
 * forwards to every listed layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 层容器管理器
/// （1）层深度自动计算
/// </summary>
public class LayerManager
{
    public const int DEFAULT_LAYER_NUM = 10;
    public const int DEFAULT_UILAYER_NUM = 4;
    private static LayerManager m_Instance;
    private static LayerManager m_UIInstance;
    private Layer m_UILayer;
    private Layer m_UITipsLayer;
    /// <summary>
    /// Field initializers run first, so the 1000 and 100 defaults stay when no camera exists.
    /// Camera z cancels out, leaving farClipPlane minus nearClipPlane.
    /// </summary>
    private LayerManager(bool isUI)
    {
        if (isUI)
        {
            Camera cam = Global.UICamera;
            if (cam != null)
            {
                float farClip = cam.farClipPlane + cam.transform.position.z;
                float nearClip = cam.nearClipPlane + cam.transform.position.z;
                m_UICameraDepth = farClip - nearClip;
            }
        }
        else if (Camera.main != null)
        {
            float farClip = Camera.main.farClipPlane + Camera.main.transform.position.z;
            float nearClip = Camera.main.nearClipPlane + Camera.main.transform.position.z;

            m_CameraDepth = farClip - nearClip;
        }
    }
    public static LayerManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LayerManager(false);
            }
            return m_Instance;
        }
    }
    public static LayerManager UILayerInstance
    {
        get
        {
            if (m_UIInstance == null)
            {
                m_UIInstance = new LayerManager(true);
            }
            return m_UIInstance;
        }
    }
    private float m_CameraDepth = 1000;
    private float m_UICameraDepth = 100;

    /// <summary>
    /// 通过层的索引取得层的距离
    /// </summary>
    /// <param name="tLayerIndex"></param>
    /// <returns></returns>
    private float LayerPositionZ(int tLayerIndex, bool isUILayer = false)
    {
        float depth = 0;
        int layerNum = 1;
        if (isUILayer)
        {
            depth = m_UICameraDepth;
            layerNum = LayerManager.DEFAULT_UILAYER_NUM;
        }
        else
        {
            depth = m_CameraDepth;
            layerNum = LayerManager.DEFAULT_LAYER_NUM;
        }

        // Example: world depth 1000 with 10 layers puts index 0 at 9*1000/10+1 = 901 and index 9
        // at 1, so lower indices sit farther back. UI depth 100 with 4 layers puts index 0 at 76.
        float position = (layerNum - 1 - tLayerIndex) * depth / layerNum + 1f;
        return position;
    }
    /// <summary>
    /// Static, so both instances append to and read the same list.
    /// </summary>
    private static ArrayList m_LayerList = new ArrayList();
    public void CreateDefaultLayers()
    {
        Layer tLayer = null;
        for (int i = 0; i < LayerManager.DEFAULT_LAYER_NUM; i++)
        {
            // Each world layer gets a thickness of depth/11 and follows the main camera.
            tLayer = new Layer(i, LayerPositionZ(i), m_CameraDepth / 11, null);
            tLayer.DisplayObject.transform.parent = Global.MainCamera.transform;
            this.Append(tLayer);
        }
    }

    /// <summary>
    /// 创建默认用途的 UI Layer
    /// </summary>
    public void CreateDefaultUILayers()
    {
        Layer tLayer = null;
        for (int i = LayerManager.DEFAULT_LAYER_NUM; i < LayerManager.DEFAULT_LAYER_NUM + LayerManager.DEFAULT_UILAYER_NUM; i++)
        {
            // UI layers restart their depth index at 0, use Unity layer 12 and hang under the UI
            // root.
            tLayer = new Layer(i, LayerPositionZ(i - LayerManager.DEFAULT_LAYER_NUM, true), m_UICameraDepth / 5, null);
            tLayer.DisplayObject.layer = 12;
            tLayer.DisplayObject.transform.parent = Global.UIRoot.transform;
            this.Append(tLayer);
        }
    }

    /// <summary>
    /// 增加一个层到层管理器中
    /// </summary>
    /// <param name="tlayer"></param>
    public void Append(Layer tlayer)
    {
        if (m_LayerList != null)
        {
            m_LayerList.Add(tlayer);
        }
    }

    /// <summary>
    /// 移除层容器
    /// </summary>
    /// <param name="tLayer">想要移除的层</param>
    public void Remove(Layer tLayer)
    {
        if (m_LayerList != null)
        {
            m_LayerList.Remove(tLayer);
        }
    }

    /// <summary>
    /// 根据层索引得到该层的实例
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Layer GetLayer(int index)
    {
        // An out-of-range index returns null instead of throwing.
        if (index >= 0 && index < m_LayerList.Count)
        {
            return (Layer)m_LayerList[index];
        }
        return null;
    }
    /// <summary>
    /// 根据层类型得到该层的实例
    /// </summary>
    /// <param name="tLayerType"></param>
    /// <returns></returns>
    public Layer GetLayer(LayerType tLayerType)
    {
        int index = (int)tLayerType;
        return GetLayer(index);
    }


    /// <summary>
    /// 当前boss场景是否已经拥有boss
    /// </summary>
    /// <returns></returns>
    public bool HasBossInScene()
    {
        List<ILivable> dataList = GetLayer(LayerType.NPC_LAYER).ObjectList;
        for (int i = 0; i < dataList.Count; ++i)
        {
            if (dataList[i] is Boss)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 杀死所有怪物，boss扣除20%血量
    /// </summary>
    public void KillAllMonster()
    {
        List<ILivable> dataList = GetLayer(LayerType.NPC_LAYER).ObjectList;
        for (int i = 0; i < dataList.Count; ++i)
        {
            // Boss is tested first, so a boss takes the 20% branch even if it is also a Monster.
            if(dataList[i] is Boss)
            { 
                Boss boss = dataList[i] as Boss;
                // Example: MaxHP 1234 gives 246.8, floored to 246.
                boss.HP -= Mathf.FloorToInt(boss.MaxHP * 0.2f);
                
            }
            else if (dataList[i] is Monster)
            {
                (dataList[i] as Monster).HP = 0;
            }
                
        }
    }

    /// <summary>
    /// 杀死所有怪物但boss
    /// </summary>
    public void KillAllMonsterButBoss()
    {
        List<ILivable> dataList = GetLayer(LayerType.NPC_LAYER).ObjectList;
        for (int i = 0; i < dataList.Count; ++i)
        {
            if (dataList[i] is Boss)
            {
                continue;
            }
            else if (dataList[i] is Monster)
            {
                (dataList[i] as Monster).HP = 0;
            }

        }
    }

    /// <summary>
    /// 所有怪物射击开关
    /// </summary>
    public void SwitchAllMonsterShootting(bool iscanShoot = true)
    {
        List<ILivable> dataList = GetLayer(LayerType.NPC_LAYER).ObjectList;
        for (int i = 0; i < dataList.Count; ++i)
        {
            if (dataList[i] is Monster)
            {
                // When enabling, the flag is set before the emitter is turned on; when disabling,
                // the emitter is turned off before the flag is cleared.
                if (iscanShoot)
                {
                    (dataList[i] as Monster).IsCanShoot = iscanShoot;
                    (dataList[i] as Monster).EmitterSwitch(iscanShoot);
                }
                else
                {
                    (dataList[i] as Monster).EmitterSwitch(iscanShoot);
                    (dataList[i] as Monster).IsCanShoot = iscanShoot;
                }
                
            }

        }
    }

    /// <summary>
    /// 吃荧光棒，所有怪物子弹变堆金币
    /// </summary>
    public void KillAllBullet2Money()
    {
        // Shooting stops now and is scheduled to resume 2 seconds later, so the cleared screen is
        // not refilled at once.
        SwitchAllMonsterShootting(false);
        Main.Instance.StartCoroutine(DelayOpenMonsterShot());
        List<ILivable> dataList = GetLayer(LayerType.NPC_BULLET_LAYER).ObjectList;
        Bullet bullet = null;
        for (int i = 0; i < dataList.Count; ++i)
        {
            if (dataList[i] is SpriteObject)
            {
                bullet = (dataList[i] as Bullet);
                // Each bullet becomes coin item 1003 at the same screen position on the
                // player-bullet layer, and the bullet is marked dead.
                Item item = new Item(1003);
                item.ScreenPos = bullet.ScreenPos;
                Global.LayerMgr.GetLayer(LayerType.CHARACTER_BULLET_LAYER).Add(ref item);
                bullet.IsLive = false;
            }
        }
    }

     /// <summary>
    /// 杀死屏幕上所有怪物子弹
    /// </summary>
    public void KillAllBullet()
    {
        SwitchAllMonsterShootting(false);
        Main.Instance.StartCoroutine(DelayOpenMonsterShot());
        List<ILivable> dataList = GetLayer(LayerType.NPC_BULLET_LAYER).ObjectList;
        Bullet bullet = null;
        for (int i = 0; i < dataList.Count; ++i)
         {
            if (dataList[i] is SpriteObject)
            {
                bullet = (dataList[i] as Bullet);
                bullet.IsLive = false;
            }
        }
    }

    IEnumerator DelayOpenMonsterShot()
    {
        // Scaled seconds. Every call starts its own resume, so overlapping calls each switch
        // shooting back on.
        yield return new WaitForSeconds(2);
        SwitchAllMonsterShootting();
    }

    public void Update()
    {
        if (m_LayerList == null)
        {
            return;
        }
        // The list is static, so calling Update on both instances would update every layer twice
        // per frame.
        foreach (Layer tLayer in m_LayerList)
        {
            tLayer.Update();
        }
    }
}
