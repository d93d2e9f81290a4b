/// <summary>
/// 游戏文字常量
/// </summary>
public class ConstString
{
    #region tag
    /// <summary>
    /// Each value equals its constant's suffix, except TAG_TYPE_BOOM, whose value is "Boom". Being
    /// const, these strings are compiled into the code that uses them.
    /// </summary>
    public const string TAG_TYPE_Character = "Character";
    public const string TAG_TYPE_MainPlayer = "MainPlayer";
    public const string TAG_TYPE_Monster = "Monster";
    public const string TAG_TYPE_Boss = "Boss";
    public const string TAG_TYPE_Missile = "Missile";
    public const string TAG_TYPE_MonsterBullet = "MonsterBullet";
    public const string TAG_TYPE_PlayerBullet = "PlayerBullet";
    public const string TAG_TYPE_PetBullet = "PetBullet";
    public const string TAG_TYPE_PlayerLineBullet = "PlayerLineBullet";
    public const string TAG_TYPE_Shield = "Shield";
    public const string TAG_TYPE_BOOM = "Boom";
    public const string TAG_TYPE_Absorb = "Absorb";
    #endregion

    /// <summary>
    /// 货币图标：0金币 1钻石 2魂石 3龙果 4召唤神龙
    /// </summary>
    public static string[] TAG_UI_MONEY = { "ui_money_gold", "ui_money_diamond", "ui_money_stone", "ui_money_apple", "ui_money_dragon" };
    /// <summary>
    /// 大货币图标：0魂石 1钻石 2龙果
    /// </summary>
    public static string[] TAG_UI_MONEYS = { "ui_moneys_stone", "ui_moneys_diamond", "ui_moneys_apple" };

    /// <summary>
    /// 装备名 [英雄id-1, 装备id-1]：1攻击 2攻速 3血量 4攻击攻速 5攻击血量
    /// </summary>
    public static string[,] EQUIP_NAME_LIST = {
        { "烈焰之剑", "疾风之靴", "守护之铠", "烈风战刃", "不灭战魂" },
        { "冰霜之弓", "迅捷手套", "冰晶护甲", "霜风之翼", "冰心之石" },
        { "雷霆之锤", "闪电护腕", "雷神战甲", "奔雷战靴", "雷霆之心" },
        { "疾风之刃", "追风之靴", "风行斗篷", "旋风战刃", "疾风之魂" },
        { "大地之锤", "岩石护腕", "大地重甲", "裂地战斧", "大地之心" } };

    /// <summary>
    /// 道具效果名：效果 2 火力、4 回血、7 冰、8 雷、9 火
    /// </summary>
    public static string[] ItemEffectNameList = { "火力全开", "生命恢复", "冰霜弹幕", "雷霆弹幕", "烈焰弹幕" };

    /// <summary>
    /// These are format strings: the first needs one argument for {0}, and the second has no
    /// placeholder, so string.Format on it ignores any arguments.
    /// </summary>
    public static string[] TIPS_ITEM_EFFECT = { "开局获得{0}金币", "开局获得护盾" };

    /// <summary>
    /// Two reasons, in this index order: daily reward, then achievement reward.
    /// </summary>
    public static string[] REWARD_REASONS = { "每日奖励", "成就奖励" };

    /// <summary>
    /// Index n holds the success message for day n+1, covering days 1 to 7.
    /// </summary>
    public static string[] TXT_GET_REWARD_SUCC = {
        "领取第1天奖励成功", "领取第2天奖励成功", "领取第3天奖励成功", "领取第4天奖励成功",
        "领取第5天奖励成功", "领取第6天奖励成功", "领取第7天奖励成功" };

    /// <summary>
    /// 礼包标题，索引为支付界面状态 1-7 减 1
    /// </summary>
    public static string[] TXT_PACKAGE_TITLE_NAMES = { "超值礼包", "复仇礼包", "豪华礼包", "魂石礼包", "钻石礼包", "龙果礼包", "召唤神龙" };

    /// <summary>
    /// 可购买英雄名，索引为英雄 id 减 2
    /// </summary>
    public static string[] TXT_HERO_NAME = { "冰霜", "雷霆", "疾风", "大地" };

    /// <summary>
    /// Seven hint lines, none containing format placeholders.
    /// </summary>
    public static string[] TIPS = {
        "手指离开屏幕时游戏会进入慢动作，此时可以释放技能。",
        "吃到火力道具可以提升子弹威力。",
        "宠物会跟随英雄一起战斗，喂食龙果可以让宠物升级。",
        "强化装备可以提升英雄的攻击、攻速和血量。",
        "每天登录都可以领取奖励，连续登录奖励更丰厚。",
        "召唤神龙可以清除屏幕上所有敌人的子弹。",
        "通过第三关后开启挑战模式。" };

    /// <summary>
    /// 新手引导文字，索引为 GuideState 的值
    /// </summary>
    public static string[] NEWBIE_GUIDE_CONTENTS = {
        "选好英雄，点击下一步。",
        "点击升级，提升英雄等级。",
        "点击下一步，继续。",
        "点击这里，选择宠物。",
        "点击这里，强化装备。",
        "点击强化，提升装备等级。",
        "点击喂食，让宠物成长。",
        "点击返回，回到英雄界面。",
        "点击第一关，开始冒险。",
        "点击开始，进入关卡。",
        "点击开始，进入关卡。",
        "点击购买，带上道具出战。",
        "点击购买，带上道具出战。",
        "点击下一步，开始战斗。",
        "点击下一步，开始战斗。",
        "松开手指进入慢动作，点击技能按钮释放技能。",
        "点击召唤神龙，消灭全屏敌人。" };
}
