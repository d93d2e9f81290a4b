/*
 * Holds shared tuning numbers as constants and static arrays, with no logic. The static arrays are
 * public and mutable, so a write anywhere changes them for every reader. The const fields, by
 * contrast, are compiled into the code that uses them.
 */
using UnityEngine;

/// <summary>
/// 游戏常量 (屏幕为竖屏 480x800 世界单位, 中心为原点; 时间表中为百分之一秒)
/// </summary>
public class ConstPreference
{
    // 数据表
    public const int Max_Data_Size = 2000;
    /// <summary>
    /// These three sizes fix array lengths elsewhere: 3 emitter group ids and 5 move path ids in
    /// RMonsterData, and 3 drop columns in RDropData.
    /// </summary>
    public const int Max_MonsterEmitter_Num = 3;
    public const int Max_MovePathPoint_Num = 5;
    public const int Max_DropItem_Num = 3;
    public const int ActionData_CorrectCode = 0;

    // 英雄/宠物/装备
    public const int MAX_HERO_NUM = 5;
    public const int MAX_PET_NUM = 8;
    public const int MAX_LINEBULLET_NUM = 4;
    public const int MAX_BULLET_SPRITE_SIZE = 20;
    public const int MAX_HERO_POWERLV = 5;
    public const int MAX_PET_LEVEL = 5;
    public const int Max_Equip_Lv = 5;
    public const int MAX_RELIVE_TIMES = 3;
    public const int INIT_MAX_SCENELV = 1001;
    public const float DRAGONBOOM_CD = 10f;
    /// <summary>
    /// 属性条满格宽度, MAX_BAR_VALUE 为攻击/生命/速度的满格数值
    /// </summary>
    public const int MAX_HERO_POINT_VALUE = 200;
    public static int[] MAX_BAR_VALUE = { 300, 300, 100 };
    public static float[] HERO_CORE_POSY = { -10f, -10f, -10f, -10f, -10f };
    /// <summary>
    /// Five entries, matching MAX_HERO_NUM; the first costs 0.
    /// </summary>
    public static int[] HERO_RMB_COST = { 0, 6, 8, 10, 12 };

    // 屏幕与边界
    public const int GAME_SCREEN_WIDTH = 480;
    public const int GAME_SCREEN_HEIGHT = 800;
    public const int ROLE_WIDTH = 60;
    public const int ROLE_HEIGHT = 80;
    /// <summary>
    /// The side borders sit 30 units in from the 240 half-width, which is half of ROLE_WIDTH. The
    /// bottom border sits 40 above -400, which is half of ROLE_HEIGHT.
    /// </summary>
    public const float HERO_LEFT_BORDER = -210f;
    public const float HERO_RIGHT_BORDER = 210f;
    public const float HERO_TOP_BORDER = 200f;
    public const float HERO_DOWN_BORDER = -360f;
    public const float FIGHTFORM_LEFT_BORDER = -160f;
    public const float FIGHTFORM_RIGHT_BORDER = 160f;
    /// <summary>
    /// Integer division is exact here: 480/2 = 240 and 800/2 = 400, so the corners are (-240, 400)
    /// and (240, -400).
    /// </summary>
    public static Point Screen_LeftTop = new Point(-GAME_SCREEN_WIDTH / 2, GAME_SCREEN_HEIGHT / 2);
    public static Point Screen_RightDown = new Point(GAME_SCREEN_WIDTH / 2, -GAME_SCREEN_HEIGHT / 2);
    /// <summary>
    /// Seventeen entries, the same count as NEWBIE_GUIDE_CONTENTS and as the members of GuideState.
    /// </summary>
    public static int[] GUIDE_DIALOG_POSY = { 200, 200, -200, 200, -200, 200, -200, 200, -200, 200, -200, 200, -200, 200, -200, 200, -200 };

    /// <summary>
    /// 商店礼包 [状态-1, 炸弹/魂石/龙果/钻石/价格(元)]
    /// </summary>
    public static int[,] ItemNumInPayForm =
    {
        { 3, 1000, 10, 0, 1 },
        { 5, 5000, 20, 0, 10 },
        { 10, 10000, 0, 100, 20 },
        { 0, 20000, 0, 0, 10 },
        { 0, 0, 0, 200, 10 },
        { 0, 0, 50, 0, 6 },
        { 3, 0, 0, 0, 2 },
    };

    // 怪物状态特效ID与持续时间(秒): 冰冻, 燃烧, 雷击, 中毒, 定身
    public static ushort[] MONSTER_BUF_IDS = { 3141, 3142, 3143, 3144, 3145, 3146, 3147 };
    public static float[] MONSTER_BUF_TIMES = { 0f, 3f, 3f, 2f, 3f, 2f };

    // 颜色
    public static Color MONSTER_HIT_COLOR = new Color(1f, 0.4f, 0.4f, 1f);
    public static Color[] BULLET_COLORS = { new Color(1f, 0.2f, 0.2f, 1f), new Color(1f, 0.9f, 0.2f, 1f), new Color(0.3f, 0.6f, 1f, 1f), new Color(0.8f, 0.3f, 1f, 1f) };
    /// <summary>
    /// UI_YELLOW and UI_BLUE are exactly equal to the second and third bullet colors.
    /// </summary>
    public static Color UI_YELLOW = new Color(1f, 0.9f, 0.2f, 1f);
    public static Color UI_GREEN = new Color(0.3f, 1f, 0.3f, 1f);
    public static Color UI_BLUE = new Color(0.3f, 0.6f, 1f, 1f);
    public static Color UI_ICEBOOM_COLOR = new Color(0.5f, 0.8f, 1f, 1f);
    public static Color UI_THUNDERBOOM_COLOR = new Color(0.8f, 0.6f, 1f, 1f);
    public static Color UI_FIREBOOM_COLOR = new Color(1f, 0.4f, 0.1f, 1f);
}
