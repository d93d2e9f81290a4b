/*
 * Holds one stage's progress for a mode (_ModelLevel) and an index (_InnerLevel), persisted in
 * PlayerPrefs, and tracks the best score and rating as current values are set. The State setter
 * applies the unlock rules for mode 1: a stage there opens only once the previous stage has
 * flagged it, and a refused unlock steps the user's CurHardSceneLevelID back by one. Stage 1001 is
 * open by default.
 */
using UnityEngine;
/// <summary>
/// 关卡数据
/// </summary>
public class SceneLevel
{
    //Attr
    public int _ID;
    public int _ModelLevel;
    public int _MaxScore;
    public int _InnerLevel;
    public int _AppleNum;
    public int _CurFightGold;
    public int _KilledNum;
    public int _State;
    public int _MaxLevelAssess;
    public bool _IsBeforeLevelOpen;
    private int _LevelAssess;
    private int _CurScore;
    private int _HeroHurtTimes;

    public SceneLevel() { }

    public SceneLevel(int innerIndex,  int modelLevel = 0)
    {
        //Attr
        _ModelLevel = modelLevel;
        _InnerLevel = innerIndex;
        // Mode 0 index 0 gives 1001, and mode 1 index 4 gives 2005.
        _ID = 1000 * (modelLevel+1) + 1 + innerIndex;
        if (_ID == 1001)
        {
            State = 1;
        }
    }

    public int CurScore
    {
        get
        {
            return _CurScore;
        }
        set
        {
            _CurScore = value;
            if (_CurScore > _MaxScore)
            {
                _MaxScore = _CurScore;
            }
        }
    }

    public int LevelAssess
    {
        get
        {
            return _LevelAssess;
        }
        set
        {
            _LevelAssess = value;
            if (_LevelAssess > _MaxLevelAssess)
            {
                _MaxLevelAssess = _LevelAssess;
            }
        }
    }

    public int HeroHurtTimes
    {
        get
        {
            return _HeroHurtTimes;
        }
        set
        {
            // Only lower values are kept, so this holds the fewest hits taken; it starts at 99
            // when nothing is saved.
            if (_HeroHurtTimes > value) _HeroHurtTimes = value;
        }
    }
    public int State
    {
        get
        {
            return _State;
        }
        set
        {
            //如果解锁下一关时, 1.当前关卡不是第一关 上一关作为关卡模式开启条件时开启上一关并解锁上一关索引
            //2.普通模式
            if (value == 1 && _InnerLevel != 0 && _ModelLevel == 1)
            {
                // In mode 1, unlocking a stage other than the first is refused unless its state is
                // still -1 and _IsBeforeLevelOpen is set.
                if (_State != -1 || _IsBeforeLevelOpen == false)
                {
                    Global.DataMgr.UserData.CurHardSceneLevelID--;
                    return;
                }
            }
            // 上关开启这关条件为关通过
            if (value == -1 && _ModelLevel == 1 && _IsBeforeLevelOpen == true)
            {
                // Locking a mode-1 stage that its predecessor has already opened is turned into
                // opening it.
                _State = 1;
                return;
            }

            _State = value;
        }
    }

    //Method.方法区
    #region 通用方法区
    /// <summary>
    /// 读取数据
    /// </summary>
    public void GetData()
    {
        // Keys join mode and index with no separator, so mode 1 index 4 reads
        // "SceneLv14.KilledNum"; missing keys read as 0.
        _KilledNum = PlayerPrefs.GetInt(string.Format("SceneLv{0}{1}.KilledNum", _ModelLevel, _InnerLevel));
        _State = PlayerPrefs.GetInt(string.Format("SceneLv{0}{1}.State", _ModelLevel, _InnerLevel));
        // This goes through the property so that _MaxLevelAssess rises to at least the saved
        // rating.
        LevelAssess = PlayerPrefs.GetInt(string.Format("SceneLv{0}{1}.LevelAssess", _ModelLevel, _InnerLevel));
        _HeroHurtTimes = PlayerPrefs.GetInt(string.Format("SceneLv{0}{1}.HeroHurtTimes", _ModelLevel, _InnerLevel), 99);
        _IsBeforeLevelOpen = PlayerPrefs.GetInt(string.Format("SceneLv{0}{1}.IsBeforeLevelOpen", _ModelLevel, _InnerLevel), 0) == 1;
        //”1001”关卡需要默认开启
        if (_ID == 1001)
        {
            if (_State < 1)
            {
                _State = 1;
            }
        }
        //测试过关开启下一难度第一关
        if (ConstPreference.INIT_MAX_SCENELV == 1015)
        {
            // When INIT_MAX_SCENELV is 1015, every loaded stage is marked 2, which overrides the
            // saved state.
            _State = 2;
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt(string.Format("SceneLv{0}{1}.KilledNum", _ModelLevel, _InnerLevel), _KilledNum);
        PlayerPrefs.SetInt(string.Format("SceneLv{0}{1}.State", _ModelLevel, _InnerLevel), _State);
        PlayerPrefs.SetInt(string.Format("SceneLv{0}{1}.LevelAssess", _ModelLevel, _InnerLevel), _LevelAssess);
        PlayerPrefs.SetInt(string.Format("SceneLv{0}{1}.HeroHurtTimes", _ModelLevel, _InnerLevel), _HeroHurtTimes);
        PlayerPrefs.SetInt(string.Format("SceneLv{0}{1}.IsBeforeLevelOpen", _ModelLevel, _InnerLevel), _IsBeforeLevelOpen ? 1 : 0);
    }
    #endregion
}
