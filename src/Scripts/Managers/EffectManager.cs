/*
 * Creates particle-effect prefabs by numeric id, places them on the shared effect layer or under a
 * target object, removes them again, and turns item use into gameplay changes. CreateEffect loads
 * and instantiates the prefab; AddEffect and AddEffect2Target parent and position the result;
 * AddShieldEffect2Hero builds on AddEffect2Target. AddItemEffectByID looks up an item and forwards
 * its effect id to AddItemEffect. AddItemEffect switches on that id to change player data, bullet
 * emitters or pets, spawn effects, and then plays a sound. The single instance keeps the timing
 * fields: case 6 of AddItemEffect writes the collect timers, and Update compares real time against
 * the power timers.
 */
using System;
using UnityEngine;
// 实际上的Effect Obj是一个Layer， 挂在了粒子的父结点上
public class EffectManager
{
    /// <summary>
    /// Created on first read of Instance and reused after that.
    /// </summary>
    private static EffectManager m_Instance;

    /// <summary>
    /// Refreshed from real time on each Update call.
    /// </summary>
    float m_TimeNow;
    float m_PowerLastTime;
    float m_PowerIntervalTime;
    float m_wdLastTime;
    float m_wdIntervalTime;
    /// <summary>
    /// Written together by case 6 of AddItemEffect: the time of use and the interval taken from the
    /// item's effect number.
    /// </summary>
    float m_CollectLastTime; 
    float m_CollectIntervalTime;

    private EffectManager()
    {
    }
    public static EffectManager Instance
    {
        get
        {
            // Lazy creation, so nothing is built until a caller first asks for the manager.
            if (EffectManager.m_Instance == null)
            {
                EffectManager.m_Instance = new EffectManager();
            }
            return EffectManager.m_Instance;
        }
    }
//ST-BEGIN --------帮助方法---
    public SpriteObject CreateEffect(ushort id)
    {
        GameObject obj = null;
        // The id is zero-padded to four digits, so 102 becomes "E0102" and 3107 becomes "E3107",
        // loaded from "Prefabs/Effect/".
        string name = string.Format("E{0:D4}", id);
        obj = GameObject.Instantiate(Resources.Load("Prefabs/Effect/" + name)) as GameObject;
        // Wraps the new object in a SpriteObject so the layer manager can adopt it as a child.
        SpriteObject layer = new SpriteObject();
        layer.DisplayObject = obj;
        return layer;
    }
   
    /// <summary>
    ///  清除当前场景的粒子特效
    /// </summary>
    public void CleanEffectLayer()
    {
      // GetComponentsInChildren without arguments returns only active objects under the effect
      // layer. Destroy runs at the end of the frame.
      Effect[] effects = Global.LayerMgr.GetLayer(LayerType.EFFECT_LAYER).DisplayObject.transform.GetComponentsInChildren<Effect>();
        foreach (var item in effects)
        {
            GameObject.Destroy(item.gameObject);
        }

    }
    
    /// <summary>
    /// 添加特效
    /// </summary>
    /// <param name="id"></param>
    /// <param name="pos">若为null 则pos为（0，0）即置于屏幕中央</param>
    public GameObject AddEffect(ushort id, Point pos = null)
    {
        // A null position defaults to (0,0) on the effect layer.
        if (pos == null)
        {
            pos = new Point(0, 0);
        }
        SpriteObject effect = CreateEffect(id);
        
        // The effect is parented first, so the position set next is relative to the effect layer.
        Global.LayerMgr.GetLayer(LayerType.EFFECT_LAYER).AddAsChild(effect);
        effect.DisplayObject.transform.localPosition = new Vector3(pos.x, pos.y, 0);
        // 如果是打击粒子，需要设置层级，必须正好在子弹之上
        if (id == 102 || id == 103 || id == 105)
        {
            // Only the first ParticleSystem found under the effect gets the bullet sorting layer
            // name.
            ParticleSystem ps = effect.DisplayObject.transform.GetComponentInChildren<ParticleSystem>();
            ps.renderer.sortingLayerName = LayerType.CHARACTER_BULLET_LAYER.ToString();
        }
        return effect.DisplayObject;
    }
    /// <summary>
    /// 添加可设置排序的Effect到指定对象
    /// </summary>
    /// <param name="id">特效ID</param>
    /// <param name="target">指定对象</param>
    /// <param name="DestoryTime">销毁时间，0为永不销毁</param>
    /// <param name="targetLayer">设置的排序级别</param>
    public GameObject AddEffect2Target(ushort id, GameObject target, float DestoryTime = 0f,LayerType targetLayer = LayerType.EFFECT_LAYER)
    {
        // 修改bug 当目标对象为怪物或主角,清理一下现有的特效
        if (target.tag == ConstString.TAG_TYPE_Monster || target.tag == ConstString.TAG_TYPE_MainPlayer||target.tag == ConstString.TAG_TYPE_Character)
        {
            // Unity appends "(Clone)" to instantiated objects, so this matches earlier copies of
            // the same id. For example, id 3105 matches "E3105(Clone)". Effects with other ids on
            // the target are kept.
            string name = string.Format("E{0:D4}(Clone)", id);
            Effect[] efs = target.transform.GetComponentsInChildren<Effect>();
            if (efs != null && efs.Length > 0)
            {
                for (int i = 0; i < efs.Length; i++)
                {
                    if (name == efs[i].gameObject.name)
                    {
                        GameObject.Destroy(efs[i].gameObject);
                    }
                }
            }
        }
        SpriteObject effect = CreateEffect(id);
        // Reparenting and then zeroing localPosition puts the effect at the target's origin, and
        // it follows the target from then on.
        effect.DisplayObject.transform.parent = target.transform;
        effect.DisplayObject.transform.localPosition = Vector3.zero;  // 保证在怪兽的中间
        // If the prefab has no Effect component, the sorting layer and destroy time are not
        // applied.
        Effect fet = effect.DisplayObject.GetComponent<Effect>();
        if (fet != null)
        {
            fet.SortingLayerName = targetLayer.ToString();
            fet.DestoryTime = DestoryTime;
        }

        return effect.DisplayObject;
    }
       
    /// <summary>
    /// 移除某个对象上的所有特效
    /// </summary>
    public void RemoveAllEffects(GameObject target)
    {
        // Removes every active Effect under the target, whatever its id.
        Effect[] efs = target.transform.GetComponentsInChildren<Effect>();
        if (efs != null && efs.Length > 0)
        {
            for (int i = 0; i < efs.Length; i++)
            {
            	GameObject.Destroy(efs[i].gameObject);
            }
        } 
    }
    /// <summary>
    /// 添加无敌特效到主角身上
    /// </summary>
    public GameObject AddShieldEffect2Hero(float DestoryTime = 0f)
    {
        // Effect 3107 is attached to the current hero. Because AddEffect2Target clears same-id
        // copies on tagged objects, repeated calls can leave a single shield.
        GameObject shieldEffect = AddEffect2Target(3107, Global.MainPlayerMgr.CurHero.DisplayObject, DestoryTime, LayerType.EFFECT_LAYER);
        if (shieldEffect == null)
        {
            return null;
        }
        Vector3 pos = shieldEffect.transform.localPosition;
        // The shield is lifted 30 units above the hero's origin and tagged so it can be found by
        // tag.
        pos.y += 30;
        shieldEffect.transform.localPosition = pos;
        shieldEffect.tag = ConstString.TAG_TYPE_Shield;
        return shieldEffect;
    }
    
    /// <summary>
    /// 使用物品产生效果
    /// </summary>
    /// <param name="itemID"></param>
    public void AddItemEffectByID(int itemID)
    {
        // The score bonus is added before the item lookup, so the score rises even when the id has
        // no item data.
        Global.DataMgr.UserData.CurScore += Global.CharacterMgr.GetSceneLevelParam();
        RItemData item = Global.DataMgr.GetItemDataById((ushort)itemID);
        if (item == null)
        {
            return;
        }
        // The item's effect id and effect number drive AddItemEffect.
        AddItemEffect(item._EffectID, item._EffectNum);
    }

    public void AddItemEffect(ushort effID, int EffNum = 0)
    {
        // Cases that never assign a sound, and ids with no case, still reach PlayEOM with 0.
        ushort sound = 0;   // 使用道具
        switch (effID)
        {
            case 1: // 瞬间清屏，弹幕转为金币
                {
                    sound = 5;
                    Global.LayerMgr.KillAllBullet2Money();
                    break;
                }
            case 2:
                {
                    sound = 13;
                    Global.MainPlayerMgr.AddSpecialBulletEmitter(1004);
                    Global.GUIMgr.AddUseItemEffect2FightForm(effID);
                    AddEffect2Target(3105, Global.MainPlayerMgr.CurMainPlayerObj, 1f, LayerType.EFFECT_LAYER);
                    break;
                }
            case 3:     //3. 金币角   增加金币数量
                {
                    Global.DataMgr.UserData.CurFightGold += EffNum;
                    AddEffect(2, null);
                    break;
                }
            case 4:
                {
                    Global.MainPlayerMgr.CurHero.HP += EffNum;
                    AddEffect2Target(3165, Global.MainPlayerMgr.CurMainPlayerObj, 1f, LayerType.EFFECT_LAYER);
                    Global.GUIMgr.AddUseItemEffect2FightForm(effID);
                    sound = 5;
                    break;
                }
            case 5:
                {
                    // Shield with a 5-second destroy time. Case 12 passes 0, which the parameter
                    // docs describe as never destroyed.
                    AddShieldEffect2Hero(5f);
                    sound = 5;
                    break;
                }
            case 6:// 6 金币s自动采集时间追加
                {
                    AddEffect2Target(3109, Global.MainPlayerMgr.CurMainPlayerObj, 10f, LayerType.EFFECT_LAYER);
                    // The float interval comes straight from EffNum, paired with the current real
                    // time as its start.
                    m_CollectIntervalTime = EffNum;
                    m_CollectLastTime = Time.realtimeSinceStartup;
                    sound = 5;
                    break;
                }
            case 7:
                {
                    sound = 13;
                    Global.MainPlayerMgr.AddSpecialBulletEmitter(1001);
                    Global.GUIMgr.AddUseItemEffect2FightForm(effID);
                    AddEffect2Target(3105, Global.MainPlayerMgr.CurMainPlayerObj, 1f, LayerType.EFFECT_LAYER); 
                    break;
                }
            case 8:
                {
                    Global.MainPlayerMgr.AddSpecialBulletEmitter(1003);
                    // The effect spawns 400 units above the main player's screen position.
                    Point pos = new Point(Global.MainPlayerMgr.MainPlayer.ScreenPos.x, Global.MainPlayerMgr.MainPlayer.ScreenPos.y + 400);
                    AddEffect(3008, pos);
                    Global.GUIMgr.AddUseItemEffect2FightForm(effID);
                    AddEffect2Target(3105, Global.MainPlayerMgr.CurMainPlayerObj, 1f, LayerType.EFFECT_LAYER);   
                    sound = 13;
                    break;
                }
            case 9:
                {
                    Global.MainPlayerMgr.AddSpecialBulletEmitter(1002);
                    Global.GUIMgr.AddUseItemEffect2FightForm(effID);
                    AddEffect2Target(3105, Global.MainPlayerMgr.CurMainPlayerObj, 1f, LayerType.EFFECT_LAYER);  
                    sound = 13;
                    break;
                }
            case 10:   // 全屏闪电，弹幕清屏
                {
                    Global.CameraEffectMgr.StartShakeEffect(30, 30, 0.5f);
                    for (int i = 0; i < 5; i++)
                    {
                        int xoffset = UnityEngine.Random.Range(-10, 10) * 25;
                        int yoffset = UnityEngine.Random.Range(-10, 10) * 30;
                    }
                    Global.LayerMgr.KillAllBullet();
                    sound = 16;
                    break;
                }
            case 11:   // 怪物增加波数
                {
                    // The cast keeps the low eight bits, so an EffNum of 300 becomes 44.
                    Global.CharacterMgr.LoopRound = (byte)EffNum;
                    sound = 5;
                    break;
                }
            case 12:
                {
                    AddShieldEffect2Hero();
                    sound = 5;
                    break;
                }
            case 14:
                {
                    // The integer Random.Range excludes its upper bound, so the multiplier is 1 to
                    // 4 and the rate is 1.2, 1.4, 1.6 or 1.8.
                    float rate = 1 + 0.2f * UnityEngine.Random.Range(1, 5);
                    Global.DataMgr.UserData.GoldAddition = rate;    // 保存数据
                    break;
                }
            case 15:
                {
                    // Same draw as case 14, applied to the score bonus instead of the gold bonus.
                    float rate = 1 + 0.2f * UnityEngine.Random.Range(1, 5);
                    Global.DataMgr.UserData.ScoreAddition = rate;    // 保存数据
                    break;
                }
            case 16:
                {
                    Global.DataMgr.UserData.Diamond += EffNum;
                    sound = 5;
                    break;
                }
            case 17:
                {
                    Global.DataMgr.UserData.GoldAddition = 1.5f;
                    break;
                }
            case 19:  // 追尾弹
                {
                  Global.MainPlayerMgr.ChangeBulletEmitter(9,true);
                  AddEffect(3139, null);
                  sound = 5;
                  break;
                }
            case 21:
            case 22:
            case 23:
            case 24:
                {
                    // Ids 21 to 24 map to pet types 1 to 4, for example 23 % 20 = 3.
                    ushort newType = (ushort)(effID % 20);
                    Global.MainPlayerMgr.AddDoublePet(newType);
                    sound = 5;
                    break;
                }
            case 30:
                {
                    // Cases 30 to 36 set fixed gold bonuses from 1.2 to 3. Each replaces any
                    // earlier value rather than stacking.
                    Global.DataMgr.UserData.GoldAddition = 1.2f;
                    break;
                }
            case 31:
                {
                    Global.DataMgr.UserData.GoldAddition = 1.4f;
                    break;
                }
            case 32:
                {
                    Global.DataMgr.UserData.GoldAddition = 1.6f;
                    break;
                }
            case 33:
                {
                    Global.DataMgr.UserData.GoldAddition = 1.8f;
                    break;
                }
            case 34:
                {
                    Global.DataMgr.UserData.GoldAddition = 2f;
                    break;
                }
            case 35:
                {
                    Global.DataMgr.UserData.GoldAddition = 2.5f;
                    break;
                }
            case 36:
                {
                    Global.DataMgr.UserData.GoldAddition = 3f;
                    break;
                }
            case 40:
                {
                    Global.MainPlayerMgr.AddSpecialBulletEmitter(1005); 
                    // Goes through Global.EffectMgr rather than this, so it relies on that
                    // reference pointing at the instance in use.
                    Global.EffectMgr.AddEffect(100, null);
                    Global.CameraEffectMgr.StartShakeEffect(30,0,2);
                    break;
                }

        }//switch
        // Runs for every effID, after any case's work.
        Global.AudioMgr.PlayEOM(sound, true, false);
    }

    public void Update()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the power-up window runs on wall-clock
        // time even while the game is paused.
        m_TimeNow = UnityEngine.Time.realtimeSinceStartup;

        // The power-up flag is cleared once more real time than m_PowerIntervalTime has passed
        // since m_PowerLastTime. It is rechecked on every call.
        if (m_TimeNow - m_PowerLastTime > m_PowerIntervalTime)
        {
            Global.MainPlayerMgr.IsOpenPowerUp = false;
        }

    }

}
