#!/usr/bin/env python3
"""Writes the 16 data tables <Name>.bytes beside this script, in the layout DataManager's Load*Data reads:
little-endian, H=UInt16 h=Int16 i=Int32 ?=Boolean s=String (Int32 byte length + UTF-8); one row after another.
Rows are tuples in the reader's field order; nested tuples are the fixed-size arrays.
Units as the code reads them: times in 1/100 s (except MonsterMovePath._WaitTime, seconds), positions and speeds in
world units (screen 480x800, centre 0,0, +y up). Run: python3 make_tables.py"""
import os
import struct

E, P, D = 3, 5, 3        # ConstPreference.Max_MonsterEmitter_Num, Max_MovePathPoint_Num, Max_DropItem_Num
HEROES, PETS, POWER, EQUIP_LV = 5, 8, 5, 5   # MAX_HERO_NUM, MAX_PET_NUM, MAX_HERO_POWERLV, Max_Equip_Lv
SCENES = 3               # normal levels 1001..1003 (hard levels 2001..2003 reuse their waves)

FORMATS = {
    'ScenePoint': 'HHiH?i',
    'BulletEmitter': 'HHHhhhiiHih?ihhhii',
    'Bullet': 'HHHHHiihihhhhh???HHH?',
    'Item': 'HssHiHHiHH',
    'Reward': 'HHHHiHHH',
    'Hero': 'HsHiHhhHiiHHHHss',
    'Drop': 'HHH' + 'H' * D,
    'Monster': 'HHH?ihhhh??hhhhHi' + 'H' * E + 'iiii' + 'H' * P,
    'MonsterEmitter': 'HHH??Hhhhhhiiii',
    'LevelUp': 'HHHiHHHH',
    'Plot': 'HHHHHs',
    'MonsterMovePath': 'Hhhii',
    'EmitterGroup': 'HHhhii',
    'Pet': 'HsHiHss',
    'Scene': 'HHhsHhhiiHHs',
    'Achievement': 'HHHsHis',
}
T = {name: [] for name in FORMATS}


def flat(row):
    for v in row:
        if isinstance(v, tuple):
            yield from flat(v)
        else:
            yield v


def pack(fmt, row):
    vals = list(flat(row))
    assert len(vals) == len(fmt), (fmt, row)
    out = b''
    for c, v in zip(fmt, vals):
        if c == 's':
            b = v.encode('utf-8')
            out += struct.pack('<i', len(b)) + b
        else:
            out += struct.pack('<' + c, v)
    return out


# ---- Bullet: (ID, PicID, EffID, FlickerColorIndex, BgColorIndex, Atk, BulletSize, ShakeRadius, ShakeTime,
#      SpeedX, SpeedY, AccX, AccY, RotateSpeed, IsRotateOnDirect, IsTurnToTarget, IsAlwaysFollowing, BulletType,
#      ColliderX, ColliderY, IsThrough).  Damage = Atk/100 * shooter's addition (hero: AdditionAtk/100).
def bullet(bid, pic, atk, vx, vy, cx, cy, eff=0, through=False):
    T['Bullet'].append((bid, pic, eff, 0, 0, atk, 100, 0, 0, vx, vy, 0, 0, 0, False, False, False, 1, cx, cy, through))

for h in range(1, HEROES + 1):
    bullet(1000 + h, h, 1000, 0, 900, 16, 32)              # hero main fire
for p in range(1, PETS + 1):
    if p not in (3, 8):
        bullet(1100 + p, 6, 1000, 0, 800, 12, 24)          # pet fire
bullet(1201, 7, 2000, 0, 1000, 20, 40)                      # item fire (groups 1001-1005)
bullet(1202, 8, 1500, 0, 1000, 20, 40)                      # skill
bullet(1203, 9, 2500, 0, 1100, 24, 48)                      # super skill
bullet(2012, 10, 20, 0, 0, 100, 1200, eff=201, through=True)   # line bullets: hero skills (addition 100)
bullet(2021, 10, 20, 0, 0, 100, 1200, eff=202, through=True)
bullet(3031, 11, 1000, 0, 0, 60, 1200, eff=203, through=True)  # pets 3 and 8 (addition = pet atk/100)
bullet(3081, 11, 1000, 0, 0, 60, 1200, eff=204, through=True)
bullet(5001, 12, 1000, 0, -250, 12, 12)                     # monster shot (hero loses Atk/100 HP)
bullet(5002, 13, 1000, 0, -300, 16, 16)                     # boss shots
bullet(5003, 13, 1000, -120, -280, 16, 16)
bullet(5004, 13, 1000, 120, -280, 16, 16)

# ---- BulletEmitter: (ID, GroupID, BulletID, PosX, PosY, RotateAngle, InGroupDelayTime, InGroupIntervalTime,
#      InnerCount, OutGroupIntervalTime, RotateSelfSpeed, IsOpenChangeAcc, ChangeAccIntervalTime, TargetAccX,
#      TargetAccY, ShakeRadius, ShakeTime, DestoryTime)
def emitters(group, bid, xs, y=40, delay=0, inner_t=0, inner=1, out=18, destroy=0):
    for x in xs:
        T['BulletEmitter'].append((len(T['BulletEmitter']) + 1, group, bid, x, y, 0, delay, inner_t, inner, out,
                                   0, False, 0, 0, 0, 0, 0, destroy))

def spread(n, gap):
    return [gap * k - gap * (n - 1) // 2 for k in range(n)]

for h in range(1, HEROES + 1):                 # main fire (heroId+9)*10+power, power 0..MAX_HERO_POWERLV
    for p in range(POWER + 1):
        emitters((h + 9) * 10 + p, 1000 + h, spread(2 + p // 2, 16))
for p in range(1, PETS + 1):                   # pets 3000+id*10+1
    if p not in (3, 8):
        emitters(3000 + p * 10 + 1, 1100 + p, [0], y=20, out=40)
# specials (AddSpecialBulletEmitter: lives (InGroupInterval - Delay + InnerCount)/100 s, groups of 3 shots)
for g in (1001, 1002, 1003, 1004):
    emitters(g, 1201, spread(3, 30), inner_t=10, inner=290, out=30)
emitters(1005, 1201, spread(5, 30), inner_t=10, inner=290, out=30)
for g in (2011, 2031, 2041, 2051):
    emitters(g, 1202, spread(5, 24), inner_t=10, inner=190, out=30)
for g in (2022, 2032, 2052):
    emitters(g, 1203, spread(7, 24), inner_t=10, inner=390, out=30)
emitters(501, 5001, [0], y=-30, delay=100, inner_t=200, inner=0, out=0)      # small monster: one shot per 2 s
emitters(502, 5002, [0], y=-60, delay=50, inner_t=100, inner=0, out=0)       # boss
emitters(502, 5003, [-40], y=-50, delay=100, inner_t=150, inner=0, out=0)
emitters(502, 5004, [40], y=-50, delay=100, inner_t=150, inner=0, out=0)

# ---- EmitterGroup: (ID, BEGroupID, PosX, PosY, EnableHP, DisableHP) - monster's _GroupIDs -> bullet group
T['EmitterGroup'] += [(1, 501, 0, 0, 100, 0), (2, 502, 0, 0, 100, 0)]

# ---- MonsterMovePath: (ID, PosX, PosY, MoveSpeed, WaitTime[s])
T['MonsterMovePath'] += [(1, -150, 250, 120, 1), (2, 150, 250, 120, 1), (3, 0, 150, 120, 1)]

# ---- Item: (ID, Name, Introduction, EffectID, EffectNum, PicID, BelongType, GoldCost, DiamondCost, RMBCost)
T['Item'] += [
    (1001, '火力', '子弹全开5秒', 19, 0, 1001, 0, 0, 0, 0),
    (1002, '血瓶', '恢复30点生命', 4, 30, 1002, 0, 0, 0, 0),
    (1003, '金币', '魂石+10', 3, 10, 1003, 0, 0, 0, 0),
    # BelongType 1 = the item form's list, in slot order (slot 2 is the RMB one: the bomb)
    (2013, '金币磁铁', '自动吸取金币', 6, 10, 2013, 1, 500, 0, 0),
    (2001, '召唤神龙', '清屏并把弹幕变成金币', 1, 0, 2001, 1, 0, 0, 2),
    (2004, '护盾', '开局获得护盾', 12, 0, 2004, 1, 800, 0, 0),
]

# ---- Drop: (ID, GroupID, Percent, itemsNum[D]); column k counts item RDropData._itemsID[k] = 1001+k
T['Drop'] += [(1, 1, 50, (0, 0, 2)), (2, 1, 10, (0, 1, 0)), (3, 1, 5, (1, 0, 0)),
              (4, 2, 100, (1, 1, 10)), (5, 3, 60, (0, 0, 3)), (6, 3, 20, (0, 1, 1))]

# ---- Monster: (ID, PicID, AnimCount, TargetPlayer, HP, MoveSpeedX, MoveSpeedY, AcceX, AcceY, TurnBackX, TurnBackY,
#      LTPosX, LTPosY, RDPosX, RDPosY, DropGroupID, StayTime, GroupIDs[E], SS, S, A, B, MovePathIDs[P]); ids > 9000 are bosses
T['Monster'] += [
    # 1001 flies back up after its stay: a monster touching the hero takes all its HP (Hero.GetCutHpPercent)
    (1001, 1001, 1, False, 30, 0, 80, 0, 0, False, False, -240, 400, 240, -400, 1, 300, (1, 0, 0), 0, 0, 0, 0, (0,) * P),
    (1002, 1002, 1, False, 60, 0, 0, 0, 0, False, False, -240, 400, 240, -400, 3, 100, (1, 0, 0), 0, 0, 0, 0,
     (1, 2, 3, 0, 0)),
]
for k in range(SCENES):                        # one boss per level, grades in 1/100 s of fighting it
    T['Monster'].append((9001 + k, 9001 + k, 1, False, 2000 + 1000 * k, 60, 0, 0, 0, True, False, -180, 400, 180, 100,
                         2, 100, (2, 0, 0), 2000, 3000, 4500, 6000, (0,) * P))

# ---- MonsterEmitter: (ID, GroupID, MonsterID, IsMissile, IsMissileFollow, InnerCount, PosX, PosY, IntoSpeed,
#      TargetPosX, TargetPosY, DestoryTime, InGroupDelayTime, InGroupIntervalTime, OutGroupIntervalTime)
def spawn(group, mid, x, tx, ty, into=200, y=480):
    T['MonsterEmitter'].append((len(T['MonsterEmitter']) + 1, group, mid, False, False, 1, x, y, into, tx, ty,
                                50, 0, 100, 0))           # lives 0.5 s: sends one monster
for x in (-150, 0, 150):
    spawn(1, 1001, x, x, 250)                  # wave 1: three small monsters
for x in (-100, 100):
    spawn(2, 1002, x, x, 200)                  # wave 2: two path walkers
for k in range(SCENES):
    spawn(91 + k, 9001 + k, 0, 0, 280, into=100, y=520)   # the boss of level k+1

# ---- ScenePoint: (ID, RoundID = level id, InitDist, MEID = MonsterEmitter group, IsOpenCount (boss), BGSceneSpeed)
# InitDist / BGSceneSpeed = seconds after the level starts.
for base in (1000, 2000):
    for k in range(SCENES):
        for dist, me in ((100, 1), (600, 2), (1100, 1), (1600, 1), (2200, 91 + k)):
            T['ScenePoint'].append((len(T['ScenePoint']) + 1, base + 1 + k, dist, me, me > 90, 100))

# ---- Scene: (ID, ScenePicID, ColorType, Name, BossPicId, PosX, PosY, BodyLen, Weight, DangerFactor, HardFactor, Details)
names = ['幽暗森林', '熔岩峡谷', '冰封王座']
pos = [(-120, -250), (80, -60), (-80, 150)]
for k in range(SCENES):
    T['Scene'].append((1001 + k, k + 1, 0, names[k], 9001 + k, pos[k][0], pos[k][1], 1250 + 250 * k,
                       350 + 150 * k, k + 1, k + 1, '守关首领盘踞于此'))

# ---- Plot: (ID, belongSceneLvID, groupId, SpeakOrder, SpeakerID, SpeakContent); group 1 opens the level
lines = [(1, 1, 1, '前方有怪物出没!'), (1, 2, 2, '小心, 首领就在后面.')]
for k in range(SCENES):
    for line in lines:
        T['Plot'].append((len(T['Plot']) + 1, 1001 + k) + line)

# ---- Hero: (ID, Name, PurchaseType, Cost, BEID, PosX, PoxY, PicID, SkillCD, SuperSkillCD [1/100 s],
#      Atk, Speed, Magic, HP, Introduction, GiftInfo)
hero_names = ['烈焰', '冰霜', '雷霆', '疾风', '大地']
for h in range(1, HEROES + 1):
    T['Hero'].append((h, hero_names[h - 1], 2, [0, 6, 8, 10, 12][h - 1], (h + 9) * 10, 0, 0, h, 1000, 3000,
                      100, 0, 10, 100, hero_names[h - 1] + '之力的传人', '升级提升攻击和生命'))

# ---- LevelUp: (ID, BEGroupID, MoneyType, Cost, AdditionAtk, AdditionSpeed, AdditionMagic, AdditionHP)
for h in range(1, HEROES + 1):                 # hero level L: heroId*10+L, L = 0..MAX_HERO_POWERLV
    for L in range(POWER + 1):
        T['LevelUp'].append((h * 10 + L, (h + 9) * 10 + L, 0, 500 * (L + 1), 100 + 20 * L, 10 * L, 10 + 5 * L,
                             100 + 20 * L))
for h in range(1, HEROES + 1):                 # equipment: heroId*1000+equipId*100+level, level 0..Max_Equip_Lv
    for e in range(1, 6):                      # 1 atk, 2 speed, 3 hp, 4 atk+speed, 5 atk+hp
        for l in range(EQUIP_LV + 1):
            atk = 5 * l if e in (1, 4, 5) else 0
            spd = 5 * l if e in (2, 4) else 0
            hp = 10 * l if e in (3, 5) else 0
            T['LevelUp'].append((h * 1000 + e * 100 + l, 0, 0, 200 * (l + 1), atk, spd, 0, hp))

# ---- Pet: (ID, Name, MoneyType, Cost, StarValue, Details, GetCondition)
pets = [('小火龙', 0, 0, 1), ('雪球', 0, 2000, 2), ('雷鸟', 0, 3000, 2), ('风灵', 0, 4000, 3),
        ('石怪', 1, 100, 3), ('花妖', 1, 120, 4), ('影猫', 1, 150, 4), ('光龙', 1, 200, 5)]
for p, (name, money, cost, stars) in enumerate(pets, 1):
    T['Pet'].append((p, name, money, cost, stars, '跟随主角作战', '默认拥有' if p == 1 else '商店购买'))

# ---- Reward: (ID, RewardType, ItemID, ItemNum, GoldNum, DiamondNum, AppleNum, HeroID)
daily = [(0, 0, 200, 0, 0, 0), (0, 0, 0, 5, 0, 0), (0, 0, 0, 0, 5, 0), (0, 0, 500, 0, 0, 0),
         (2004, 1, 0, 0, 0, 0), (0, 0, 0, 20, 0, 0), (0, 0, 0, 0, 0, 2)]
for d, r in enumerate(daily):                  # type 1: the seven daily rewards, day order
    T['Reward'].append((d + 1, 1) + r)
for t, gold in zip(range(11, 17), (50, 80, 100, 150, 200, 300)):   # types 11-16: the fight-reward cards
    T['Reward'].append((t, t, 1003, 1, gold, 0, 0, 0))

# ---- Achievement: (ID, Type = AchievementType, Index = count to reach, Name, RewardType, RewardNum, Details)
# RewardType 0 gold, 1 diamond, 3 apples, 4 bombs
achieve = [(1, '杀敌', 10, 100), (2, '技能', 1, 10), (3, '复活', 1, 3), (4, '喂养', 1, 10), (5, '满级宠物', 1, 3),
           (6, '收集宠物', 1, 3), (7, '满级装备', 1, 5), (8, '全满装备英雄', 1, 2), (9, '强化', 1, 10)]
for typ, name, first, second in achieve:
    for count, rtype, num in ((first, 0, 100), (second, (1, 3, 4)[typ % 3], 5)):
        T['Achievement'].append((len(T['Achievement']) + 1, typ, count, '%s%d' % (name, count), rtype, num,
                                 '%s达到%d次' % (name, count)))

here = os.path.dirname(os.path.abspath(__file__))
for name, fmt in FORMATS.items():
    with open(os.path.join(here, name + '.bytes'), 'wb') as f:
        f.write(b''.join(pack(fmt, row) for row in T[name]))
    print('%-16s %4d rows' % (name, len(T[name])))
