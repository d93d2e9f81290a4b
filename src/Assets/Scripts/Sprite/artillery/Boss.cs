/*
 * A monster whose HP changes are mirrored to the fight form's boss bar, and whose kill is graded
 * by the time since the boss was built.
 */
using UnityEngine;

/// <summary>
/// Boss：血量显示在战斗界面的 Boss 血条上，死亡时按击杀用时评级
/// </summary>
public class Boss : Monster
{
    private float m_StartTime;

    public Boss(int id, SpriteType type)
    {
        m_ID = (ushort)id;
        m_Type = type;
        m_BelongLayer = LayerType.NPC_LAYER;
        m_StartTime = Time.time;
        InitMonster();
    }

    public override int HP
    {
        get { return m_HP; }
        set
        {
            // The base setter runs first, so HPpercent already reflects the new value.
            base.HP = value;
            Global.GUIMgr.UpdateFightFormBossHP(HPpercent);
        }
    }

    /// <summary> 按击杀用时评级(3 SS，2 S，1 A，0 B)显示在战斗界面 </summary>
    protected override void MonsterKillDataHandle()
    {
        base.MonsterKillDataHandle();
        float useTime = Time.time - m_StartTime;
        int level = 0;
        // Tightest limit first: with SS=20, S=40, A=60, a 35 s kill gets 2; past A stays 0.
        if (useTime <= m_CurKillData.SS) level = 3;
        else if (useTime <= m_CurKillData.S) level = 2;
        else if (useTime <= m_CurKillData.A) level = 1;
        Global.GUIMgr.AddBossKillEffect(m_ScreenPos, level);
    }
}
