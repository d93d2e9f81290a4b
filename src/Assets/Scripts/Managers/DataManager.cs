/*
 * Loads the game's static configuration tables from binary files, keeps them in lists, and offers
 * lookups over them, along with bullet sprites, effect materials and player preferences. A lazily
 * created singleton loads the materials and sprites in its constructor. The Init coroutine then
 * reads each table one after another. Each table is decoded by its own parser into a list, and
 * lookups scan that list linearly. An older path loads tables by name from Resources or from a
 * later asset bundle, and zlib helpers compress and decompress byte arrays.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using ComponentAce.Compression.Libs.zlib;

/// <summary>
/// Plain class, not a MonoBehaviour, so coroutines are started through Main.Instance. All state
/// lives on the single instance returned by Instance.
/// </summary>
public class DataManager
{
    /// <summary>
    /// Created on the first read of Instance and reused afterwards.
    /// </summary>
    private static DataManager m_Instance = null;
    #region import datadic object

    /// <summary>
    /// Table names that LoadData could not find under Resources. RevData waits for these, and
    /// SearchDataName removes a name once its asset bundle delivers it.
    /// </summary>
    private ArrayList m_LoadingList = new ArrayList();
    /// <summary>
    /// Shared with callers. LoadPlayerPrefs overwrites its fields in place and returns this same
    /// object.
    /// </summary>
    public RSettingData SettingData = new RSettingData();
    /// <summary>
    /// The four material arrays are sized from ConstPreference in InitRunTimeRes and indexed by
    /// GetBulletEffMatByEFFID. Slots whose asset does not exist stay null.
    /// </summary>
    public Material[] m_MainBulletEffectMats;
    public Material[] m_SideBulletEffectMats;
    public Material[] m_PetBulletEffectMats;
    public Material[] m_LineBulletEffectMats;
    public Sprite[] m_BulletSprites;
    public Dictionary<int, Sprite> m_BulletSpriteDict;

    /// <summary>
    /// Stays null until Init has loaded every table.
    /// </summary>
    public RUserData UserData = null;
    /// <summary>
    /// Prefix that LoadData puts in front of a table name to form the Resources path.
    /// </summary>
    private string OriginPath = "/Resources/Data/";

    /// <summary>
    /// The ArrayList tables hold record objects of one type each, and the lookups cast every
    /// element back to that type. Adding an object of another type would make those casts throw.
    /// All lists only grow: a second load of the same table appends duplicates, and lookups that
    /// return one record return the first match.
    /// </summary>
    public ArrayList BulletEmitterList = new ArrayList();
    public ArrayList MonsterEmitterList = new ArrayList();
    public List<RMonsterData> MonsterDataList = new List<RMonsterData>();
    public ArrayList ScenePointList = new ArrayList();
    public ArrayList BulletDataList = new ArrayList();
    public ArrayList ItemDataList = new ArrayList();
    public ArrayList HeroDataList = new ArrayList();
    public ArrayList RewardDataList = new ArrayList();
    public ArrayList DropDataList = new ArrayList();
    public ArrayList HeroLvUpDataList = new ArrayList();
    public ArrayList PlotDataList = new ArrayList();
    public ArrayList GuideList = new ArrayList();
    public List<RPetData> PetDataList = new List<RPetData>();
    public List<RSceneData> SceneDataList = new List<RSceneData>();
    public List<REmitterGroupData> EmitterGroupList = new List<REmitterGroupData>();
    public List<RMonsterMovePathData> MonsterMovePathList = new List<RMonsterMovePathData>();
    public List<AchievementData> AchievementList = new List<AchievementData>();
    #endregion

    #region singleton instance
    /// <summary>
    /// Private, so Instance is the only way to get an object. Building it loads every material and
    /// sprite at once.
    /// </summary>
    private DataManager()
    {
        InitRunTimeRes();
    }
    /// <summary>
    /// Creates the instance on first access. Because the constructor calls Resources.Load, the
    /// first access has to happen on Unity's main thread.
    /// </summary>
    public static DataManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new DataManager();
            }
            return m_Instance;
        }
    }
    #endregion
    /// <summary>
    /// Each yield waits until that table's LoadLocalData coroutine has finished, so the tables load
    /// strictly one after another and the lists are complete only when this coroutine ends. A table
    /// whose file fails to load is simply left empty. The lookups do not depend on this order.
    /// </summary>
    public IEnumerator Init()
    {
        yield return Main.Instance.StartCoroutine(LoadLocalData("ScenePoint"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("BulletEmitter"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("Bullet"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("Item"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("Reward"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("Hero"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("Drop"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("Monster"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("MonsterEmitter"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("LevelUp"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("Plot"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("MonsterMovePath"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("EmitterGroup"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("Pet"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("Scene"));
        yield return Main.Instance.StartCoroutine(LoadLocalData("Achievement"));

        // Created only after every table is read, so a non-null UserData signals that Init has
        // completed.
        UserData = new RUserData();
        LoadPlayerPrefs();
    }

    /// <summary>
    /// Called from the constructor. It fills the material arrays from "Materials/" and the bullet
    /// sprites from "Sprite/".
    /// </summary>
    public void InitRunTimeRes()
    {
        m_MainBulletEffectMats = new Material[ConstPreference.MAX_HERO_NUM];
        m_SideBulletEffectMats = new Material[ConstPreference.MAX_HERO_NUM];
        m_PetBulletEffectMats = new Material[ConstPreference.MAX_PET_NUM];
        m_LineBulletEffectMats = new Material[ConstPreference.MAX_LINEBULLET_NUM];
        m_BulletSprites = new Sprite[ConstPreference.MAX_BULLET_SPRITE_SIZE];

        // Checks at most ten slots per array. The Length test keeps an array that ConstPreference
        // sizes smaller than ten from being indexed past its end.
        for (int index = 0; index < 10; index++)
        {
            if (index < m_MainBulletEffectMats.Length)
            {
                // Asset names are 1-based and padded to three digits, while slots are 0-based:
                // index 0 loads "MainBulletEffectMat001" and index 9 loads
                // "MainBulletEffectMat010".
                m_MainBulletEffectMats[index] = UnityEngine.Resources.Load(string.Format("Materials/MainBulletEffectMat{0:D3}", index + 1)) as Material;
            }
            if (index < m_SideBulletEffectMats.Length)
            {
                m_SideBulletEffectMats[index] = UnityEngine.Resources.Load(string.Format("Materials/SideBulletEffectMat{0:D3}", index + 1)) as Material;
            }
            if (index < m_PetBulletEffectMats.Length)
            {
                m_PetBulletEffectMats[index] = UnityEngine.Resources.Load(string.Format("Materials/PetBulletEffectMat{0:D3}", index + 1)) as Material;
            }
            if (index < m_LineBulletEffectMats.Length)
            {
                m_LineBulletEffectMats[index] = UnityEngine.Resources.Load(string.Format("Materials/LineBulletEffectMat{0:D3}", index + 1)) as Material;
            }
        }

        // Sprite names are 0-based, so slot 0 loads "B000" and slot 12 loads "B012". A missing
        // sprite leaves its slot null.
        for (int index = 0; index < ConstPreference.MAX_BULLET_SPRITE_SIZE; index++)
        {
            string spritePath = string.Format("Sprite/B{0:D3}", index);
            m_BulletSprites[index] = Resources.Load(spritePath, typeof(Sprite)) as Sprite;
        }
        // Frees assets loaded earlier that no object references any more. The arrays keep the
        // materials and sprites just loaded alive.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// PID is used directly as the 0-based slot from InitRunTimeRes, so PID 12 returns the sprite
    /// named "B012". The result is null when that asset was missing.
    /// </summary>
    public Sprite GetBulletSpriteByID(ushort PID)
    {
        return m_BulletSprites[PID];
    }

    /// <summary>
    /// Maps effect IDs onto the four material arrays by range. For example, 5 gives main slot 4, 15
    /// gives side slot 4, 105 gives pet slot 4, and 203 gives line slot 2. Each range's first ID
    /// maps to slot 0.
    /// </summary>
    public Material GetBulletEffMatByEFFID(ushort EFFID)
    {
        Material EffMat = null;
        int index = 0;
        // IDs 1 to 10 select the main-bullet materials, and IDs 11 to 20 select the side-bullet
        // materials.
        if (EFFID <= 10)
        {
            index = EFFID - 1;
            EffMat = m_MainBulletEffectMats[index];
        }
        else if (EFFID <= 20)
        {
            index = EFFID - 11;
            EffMat = m_SideBulletEffectMats[index];
        }
        else if (EFFID <= 200)
        {
            // Pet effect IDs start at 101, so 101 maps to slot 0.
            index = EFFID - 101;
            EffMat = m_PetBulletEffectMats[index];
        }
        else
        {
            // Any ID above 200 counts as a line-bullet effect, starting with 201 at slot 0.
            index = EFFID - 201;
            EffMat = m_LineBulletEffectMats[index];
        }
        return EffMat;
    }

    /// <summary>
    /// Writes the same defaults that LoadPlayerPrefs falls back to. Version is not set here, so it
    /// is written with whatever value SettingData already holds.
    /// </summary>
    void TestPrefsInit()
    {
        SettingData.IsOpenBGM = 1;
        SettingData.Volume = 1.0f;
        SettingData.IsPlotClose = 0;
        SetPlayerPrefs(SettingData);
    }

    /// <summary>
    /// Keys must match those read in LoadPlayerPrefs. Changing a key name here without changing it
    /// there makes the saved value fall back to its default.
    /// </summary>
    public void SetPlayerPrefs(RSettingData data)
    {
        PlayerPrefs.SetInt("IsOpenBGM", data.IsOpenBGM);
        PlayerPrefs.SetFloat("Volume", data.Volume);
        PlayerPrefs.SetInt("IsPlotClose", data.IsPlotClose);
        PlayerPrefs.SetString("Version", data.Version);
    }

    /// <summary>
    /// Stores the user ID and name as given.
    /// </summary>
    public void SetLoginPrefs(int userId, string userName, string pwd)
    {
        PlayerPrefs.SetInt("UserId", userId);
        PlayerPrefs.SetString("UserName", userName);
        // 只保存密码的加盐散列 (盐:散列), 不保存明文
        byte[] salt = RandomNumberGenerator.GetBytes(16);
        // Stored as base64(salt) + ":" + base64(PBKDF2 result). The 16-byte salt becomes 24
        // characters and the 32-byte hash becomes 44, so the stored text is 69 characters. Base64
        // never produces ":", so splitting on the first ":" recovers both parts. To check a
        // password, derive again with the decoded salt, 10000 iterations, SHA-256 and 32 bytes;
        // changing any of these stops old entries from matching.
        PlayerPrefs.SetString("Password", Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(pwd, salt, 10000, HashAlgorithmName.SHA256, 32)));
    }

    /// <summary>
    /// Fills the shared SettingData and returns it. Each key that was never saved takes the default
    /// passed as the second argument.
    /// </summary>
    public RSettingData LoadPlayerPrefs()
    {
        SettingData.IsOpenBGM = PlayerPrefs.GetInt("IsOpenBGM", 1);
        SettingData.Volume = PlayerPrefs.GetFloat("Volume", 1.0f);
        SettingData.IsPlotClose = PlayerPrefs.GetInt("IsPlotClose", 0);
        // When no version was saved, "Ver1.0.0" is reported.
        SettingData.Version = PlayerPrefs.GetString("Version", "Ver1.0.0");
        return SettingData;
    }

    #region read config function

    /// <summary>
    /// Resources-based path for loading a table. When the asset is found it is parsed at once;
    /// otherwise the name is queued until an asset bundle supplies it through RevData.
    /// </summary>
    public void LoadData(string name)
    {
        // The prefix begins with "/", so the Resources path also begins with "/".
        string path = OriginPath + name;
        TextAsset ts = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (ts == null)
        {
            // The same name can be queued more than once if LoadData is called repeatedly before
            // the bundle arrives.
            m_LoadingList.Add(name);
        }
        else
        {
            Load(name, ts);
        }
    }

    /// <summary>
    /// Reads one table file through WWW and sends its raw bytes to the parser that matches the
    /// name. Init relies on this coroutine finishing only after parsing is done.
    /// </summary>
    IEnumerator LoadLocalData(string name)
    {
        // Builds a jar:file URL into the "assets" folder inside the application archive, with a
        // ".bytes" extension. For "Hero" the URL ends in "!/assets/Hero.bytes".
        string filepath ="jar:file://" + Application.dataPath + "!/assets/" + name + ".bytes";
        WWW www = new WWW(filepath);
        // Suspends the coroutine until the request completes, whether it succeeds or fails.
        yield return www;
        // An error is only logged. The byte check below decides whether to continue.
        if (www.error != null)
        {
            UnityEngine.Debug.Log("---{0}---" + www.error);
        }
        // When the request yields no data, the WWW object is released and nothing is parsed, so
        // that table's list stays empty.
        if (www.bytes == null)
        {
            www.Dispose();
            yield break;
        }
        // Names without a case are downloaded but ignored. Each case passes the bytes to the
        // byte[] overload of its parser.
        switch (name)
        {
            case "MonsterEmitter":
                LoadMonsterEmitterData(www.bytes);
                break;
            case "BulletEmitter":
                LoadBulletEmitterData(www.bytes);
                break;
            case "Bullet":
                LoadBulletData(www.bytes);
                break;
            case "ScenePoint":
                LoadScenePointData(www.bytes);
                break;
            case "Monster":
                LoadMonsterData(www.bytes);
                break;
            case "Item":
                LoadItemData(www.bytes);
                break;
            case "Reward":
                LoadRewardData(www.bytes);
                break;
            case "Hero":
                LoadHeroData(www.bytes);
                break;
            case "Drop":
                LoadDropData(www.bytes);
                break;
            case "LevelUp":
                LoadLvUpData(www.bytes);
                break;
            case "Plot":
                LoadPlotData(www.bytes);
                break;
            case "MonsterMovePath":
                LoadMonsterMovePathData(www.bytes);
                break;
            case "EmitterGroup":
                LoadEmitterGroupData(www.bytes);
                break;
            case "Pet":
                LoadPetData(www.bytes);
                break;
            case "Scene":
                LoadSceneData(www.bytes);
                break;
            case "Achievement":
                LoadAchieveData(www.bytes);
                break;
        }
        // Releases the WWW request after parsing, since the parsers have already copied everything
        // they need into record objects.
        www.Dispose();
    }

    /// <summary>
    /// Receives an asset bundle for a table that LoadData had queued. Names that are not queued, a
    /// null bundle and a missing asset are all ignored, and in the last two cases the name stays
    /// queued.
    /// </summary>
    void RevData(string name, AssetBundle bundle)
    {
        if (bundle == null)
        {
            return;
        }
        if (m_LoadingList.Contains(name))
        {
            // Looks the table up in the bundle by its bare name, without the Resources prefix.
            TextAsset ts = bundle.Load(name, typeof(TextAsset)) as TextAsset;
            if (ts == null)
            {
                return;
            }
            // The name leaves the queue before parsing, so a parse failure does not leave it
            // waiting.
            SearchDataName(name);
            Load(name, ts);
        }
    }

    /// <summary>
    /// Removes queued entries equal to name and stops as soon as the queue becomes empty.
    /// </summary>
    void SearchDataName(string name)
    {
        for (int index = 0; index < m_LoadingList.Count; index++)
        {
            string _name = (string)m_LoadingList[index];
            if (_name == name)
            {
                // RemoveAt moves later entries down by one position while the loop index still
                // advances.
                m_LoadingList.RemoveAt(index);
                if (m_LoadingList.Count <= 0)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Routes a TextAsset to the TextAsset overload of its table's parser. A null or empty name,
    /// "Bullet" and any unlisted name lead to no parsing.
    /// </summary>
    void Load(string name, TextAsset ts)
    {
        if (!string.IsNullOrEmpty(name))
        {
            switch (name)
            {
                case "MonsterEmitter":
                    LoadMonsterEmitterData(ts);
                    break;
                case "BulletEmitter":
                    LoadBulletEmitterData(ts);
                    break;
                case "Bullet":
                    break;
                case "ScenePoint":
                    LoadScenePointData(ts);
                    break;
                case "Monster":
                    LoadMonsterData(ts);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// All byte[] parsers share one shape: a MemoryStream wrapped in a little-endian BinaryReader
    /// reads fixed-order records until the stream ends or Max_Data_Size records have been read.
    /// Each record is 14 bytes here: an ID, two 16-bit positions, and two 32-bit values.
    /// </summary>
    void LoadMonsterMovePathData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            // Max_Data_Size caps how many records are read. Bytes after the cap are ignored
            // without an error.
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                // Stops cleanly at the end of the data. A record cut short instead throws
                // EndOfStreamException inside the try.
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RMonsterMovePathData ld = new RMonsterMovePathData();
                ld._ID = br.ReadUInt16();
                ld._PosX = br.ReadInt16();
                ld._PosY = br.ReadInt16();
                ld._MoveSpeed = br.ReadInt32();
                ld._WaitTime = br.ReadInt32();
                // Each record is added only after it is read completely. After a failure, the
                // records read before it stay in the list.
                MonsterMovePathList.Add(ld);		
            }
        }
        catch (Exception e)
        {
            // Errors are logged and swallowed, so the caller cannot tell that a table is short.
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            // Runs after both normal completion and the early return in catch.
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }
    /// <summary>
    /// Records are 16 bytes: the ID, a bullet-emitter group ID, a 16-bit X and Y position, and two
    /// 32-bit HP thresholds.
    /// </summary>
    void LoadEmitterGroupData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                REmitterGroupData ld = new REmitterGroupData();
                ld._ID = br.ReadUInt16();
                ld._BEGroupID = br.ReadUInt16();
                ld._PosX = br.ReadInt16();
                ld._PosY = br.ReadInt16();
                ld._EnableHP = br.ReadInt32();
                ld._DisableHP = br.ReadInt32();
                EmitterGroupList.Add(ld);
            }
            return;
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    public void LoadMonsterEmitterData(TextAsset ts)
    {

    }

    /// <summary>
    /// Records are 36 bytes. They hold three 16-bit IDs, two one-byte booleans, an inner count, and
    /// five 16-bit positions or speeds. Four 32-bit times follow, in the order destroy, in-group
    /// delay, in-group interval, and out-group interval.
    /// </summary>
    public void LoadMonsterEmitterData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);

            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RMonsterEmitterData bed = new RMonsterEmitterData();
                bed._ID = br.ReadUInt16();
                bed._GroupID = br.ReadUInt16();
                bed._MonsterID = br.ReadUInt16();
                bed._IsMissile = br.ReadBoolean();
                bed._IsMissileFollow = br.ReadBoolean();
                bed._InnerCount = br.ReadUInt16();
                bed._PosX = br.ReadInt16();
                bed._PosY = br.ReadInt16();
                bed._IntoSpeed = br.ReadInt16();
                bed._TargetPosX = br.ReadInt16();
                bed._TargetPosY = br.ReadInt16();
                bed._DestoryTime = br.ReadInt32();
                bed._InGroupDelayTime = br.ReadInt32();
                bed._InGroupIntervalTime = br.ReadInt32();
                bed._OutGroupIntervalTime = br.ReadInt32();
                MonsterEmitterList.Add(bed);
            }
        }
        catch (Exception e)
        {		
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    public void LoadMonsterData(TextAsset ts)
    {

    }

    /// <summary>
    /// The fixed part of a record is 51 bytes. Two arrays of 16-bit IDs add two bytes per element,
    /// with element counts taken from Max_MonsterEmitter_Num and Max_MovePathPoint_Num. The file
    /// has to have been written with those same counts, or every following record is read from the
    /// wrong offset.
    /// </summary>
    public void LoadMonsterData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RMonsterData bd = new RMonsterData();
                bd._ID = br.ReadUInt16();
                bd._PicID = br.ReadUInt16();
                bd._AnimCount = br.ReadUInt16();
                bd._TargetPlayer = br.ReadBoolean();
                bd._HP = br.ReadInt32();
                bd._MonsterMoveSpeedX = br.ReadInt16();
                bd._MonsterMoveSpeedY = br.ReadInt16();
                bd._MonsterAcceSpeedX = br.ReadInt16();
                bd._MonsterAcceSpeedY = br.ReadInt16();
                bd._TurnBackEnableX = br.ReadBoolean();
                bd._TurnBackEnableY = br.ReadBoolean();
                bd._MonsterLTPosX = br.ReadInt16();
                bd._MonsterLTPosY = br.ReadInt16();
                bd._MonsterRDPosX = br.ReadInt16();
                bd._MonsterRDPosY = br.ReadInt16();
                bd._DropGroupID = br.ReadUInt16();
                bd._StayTime = br.ReadInt32();
                // Writes into _GroupIDs in place, so RMonsterData must already hold an array of at
                // least Max_MonsterEmitter_Num elements.
                for (int groupIndex = 0; groupIndex < ConstPreference.Max_MonsterEmitter_Num; ++groupIndex)
                {
                    bd._GroupIDs[groupIndex] = br.ReadUInt16();
                }
                // Four 32-bit values sit between the two ID arrays, in the order _SS, _S, _A, _B.
                bd._SS = br.ReadInt32();
                bd._S = br.ReadInt32();
                bd._A = br.ReadInt32();
                bd._B = br.ReadInt32();
                // Writes into _MovePathIDs in place, so RMonsterData must already hold an array of
                // at least Max_MovePathPoint_Num elements.
                for (int pathIndex = 0; pathIndex < ConstPreference.Max_MovePathPoint_Num; ++pathIndex)
                {
                    bd._MovePathIDs[pathIndex] = br.ReadUInt16();
                }
                MonsterDataList.Add(bd);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    /// <summary>
    /// Item records have variable length because they contain two text fields.
    /// </summary>
    public void LoadItemData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RItemData id = new RItemData();
                id._ID = br.ReadUInt16();
                // Text fields are a 32-bit byte count followed by that many UTF-8 bytes, not
                // BinaryReader's own string format. A count of 0 gives an empty string.
                int len = br.ReadInt32();
                // ReadBytes returns fewer bytes when the stream ends early, so a cut-off name
                // decodes as a shorter string instead of throwing.
                id._Name = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                len = br.ReadInt32();
                id._Introduction = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                id._EffectID = br.ReadUInt16();
                id._EffectNum = br.ReadInt32();
                id._PicID = br.ReadUInt16();
                id._BelongType = br.ReadUInt16();
                id._GoldCost = br.ReadInt32();
                id._DiamondCost = br.ReadUInt16();
                id._RMBCost = br.ReadUInt16();
                ItemDataList.Add(id);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    /// <summary>
    /// Hero records carry three length-prefixed UTF-8 texts: the name near the start, and the
    /// introduction and gift info at the end. The stats in between are 16-bit values.
    /// </summary>
    public void LoadHeroData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RHeroData hd = new RHeroData();
                hd._ID = br.ReadUInt16();
                int len = br.ReadInt32();
                hd._Name = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                hd._PurchaseType = br.ReadUInt16();
                hd._Cost = br.ReadInt32();
                hd._BEID = br.ReadUInt16();
                hd._PosX = br.ReadInt16();
                hd._PoxY = br.ReadInt16();
                hd._PicID = br.ReadUInt16();
                hd._SkillCD = br.ReadInt32();
                hd._SuperSkillCD = br.ReadInt32();
                hd._Atk = br.ReadUInt16();
                hd._Speed = br.ReadUInt16();
                hd._Magic = br.ReadUInt16();
                hd._HP = br.ReadUInt16();
                // The introduction comes after the four 16-bit stats.
                len = br.ReadInt32();
                hd._Introduction = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                len = br.ReadInt32();
                hd._GiftInfo = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                HeroDataList.Add(hd);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    /// <summary>
    /// Records are 18 bytes. The IDs read here are the keys that GetHeroLvUpData and
    /// GetEquipLvUpData build.
    /// </summary>
    public void LoadLvUpData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RLvUpData lud = new RLvUpData();
                lud._ID = br.ReadUInt16();
                lud._BEGroupID = br.ReadUInt16();
                lud._MoneyType = br.ReadUInt16();
                lud._Cost = br.ReadInt32();
                lud._AdditionAtk = br.ReadUInt16();
                lud._AdditionSpeed = br.ReadUInt16();
                lud._AdditionMagic = br.ReadUInt16();
                lud._AdditionHP = br.ReadUInt16();
                HeroLvUpDataList.Add(lud);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    /// <summary>
    /// Pet records hold three length-prefixed UTF-8 texts: the name, the details and the get
    /// condition.
    /// </summary>
    public void LoadPetData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RPetData data = new RPetData();
                data._ID = br.ReadUInt16();
                int len = br.ReadInt32();
                data._Name = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                data._MoneyType = br.ReadUInt16();
                data._Cost = br.ReadInt32();
                data._StarValue = br.ReadUInt16();
                len = br.ReadInt32();
                data._Details = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                len = br.ReadInt32();
                data._GetCondition = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                PetDataList.Add(data);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    /// <summary>
    /// Scene records hold a length-prefixed name after the color type, and length-prefixed details
    /// at the end. GetSceneDataByIndex finds them by ID.
    /// </summary>
    public void LoadSceneData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RSceneData data = new RSceneData();
                data._ID = br.ReadUInt16();
                data._ScenePicID = br.ReadUInt16();
                data._ColorType = br.ReadInt16();
                int len = br.ReadInt32();
                data._Name = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                data._BossPicId = br.ReadUInt16();
                data._PosX = br.ReadInt16();
                data._PosY = br.ReadInt16();
                data._BodyLen = br.ReadInt32();
                data._Weight = br.ReadInt32();
                data._DangerFactor = br.ReadUInt16();
                data._HardFactor = br.ReadUInt16();
                len = br.ReadInt32();
                data._Details = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                SceneDataList.Add(data);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    /// <summary>
    /// Achievement records hold three 16-bit fields first, then a length-prefixed name, the reward
    /// type and amount, and length-prefixed details.
    /// </summary>
    public void LoadAchieveData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                AchievementData data = new AchievementData();
                data._ID = br.ReadUInt16();
                data._Type = br.ReadUInt16();
                data._Index = br.ReadUInt16();
                int len = br.ReadInt32();
                data._AchieveName = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                data._RewardType = br.ReadUInt16();
                data._RewardNum = br.ReadInt32();
                len = br.ReadInt32();
                data._Details = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                AchievementList.Add(data);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    /// <summary>
    /// Each record holds a 6-byte header plus Max_DropItem_Num 16-bit item values.
    /// GetDropListByGroupID returns all the rows that share a group ID.
    /// </summary>
    public void LoadDropData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RDropData dd = new RDropData();
                dd._ID = br.ReadUInt16();
                dd._GroupID = br.ReadUInt16();
                dd._Percent = br.ReadUInt16();
                // Writes into _itemsNum in place, so RDropData must already hold an array of at
                // least Max_DropItem_Num elements.
                for (int idNum = 0; idNum < ConstPreference.Max_DropItem_Num; ++idNum)
                {
                    dd._itemsNum[idNum] = br.ReadUInt16();
                }
                DropDataList.Add(dd);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    /// <summary>
    /// Records are 18 bytes: four 16-bit fields, a 32-bit gold amount, then diamond, apple and hero
    /// values of 16 bits each.
    /// </summary>
    public void LoadRewardData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RRewardData rd = new RRewardData();
                rd._ID = br.ReadUInt16();
                rd._RewardType = br.ReadUInt16();
                rd._ItemID = br.ReadUInt16();
                rd._ItemNum = br.ReadUInt16();
                rd._GoldNum = br.ReadInt32();
                rd._DiamondNum = br.ReadUInt16();
                rd._AppleNum = br.ReadUInt16();
                rd._HeroID = br.ReadUInt16();
                RewardDataList.Add(rd);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    public void LoadBulletEmitterData(TextAsset ts)
    {

    }

    /// <summary>
    /// Records are 47 bytes. The single boolean sits between the 16-bit self-rotate speed and the
    /// 32-bit change-acceleration interval, so any field added here shifts every later offset.
    /// </summary>
    public void LoadBulletEmitterData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RBulletEmitterData bed = new RBulletEmitterData();
                bed._ID = br.ReadUInt16();
                bed._GroupID = br.ReadUInt16();
                bed._BulletID = br.ReadUInt16();
                bed._PosX = br.ReadInt16();
                bed._PosY = br.ReadInt16();
                bed._RotateAngle = br.ReadInt16();
                bed._InGroupDelayTime = br.ReadInt32();
                bed._InGroupIntervalTime = br.ReadInt32();
                bed._InnerCount = br.ReadUInt16();
                bed._OutGroupIntervalTime = br.ReadInt32();
                bed._RotateSelfSpeed = br.ReadInt16();
                bed._IsOpenChangeAcc = br.ReadBoolean();
                bed._ChangeAccIntervalTime = br.ReadInt32();
                bed._TargetAccX = br.ReadInt16();
                bed._TargetAccY = br.ReadInt16();
                bed._ShakeRadius = br.ReadInt16();
                bed._ShakeTime = br.ReadInt32();
                bed._DestoryTime = br.ReadInt32();
                BulletEmitterList.Add(bed);
            }
        }
        catch (Exception e)
        {		
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    /// <summary>
    /// Records are 44 bytes. Three booleans follow the five 16-bit speed fields, and the final byte
    /// is the pass-through flag.
    /// </summary>
    public void LoadBulletData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RBulletData bed = new RBulletData();
                bed._ID = br.ReadUInt16();
                bed._PicID = br.ReadUInt16();
                bed._EffID = br.ReadUInt16();
                bed._FlickerColorIndex = br.ReadUInt16();
                bed._BgColorIndex = br.ReadUInt16();
                bed._Atk = br.ReadInt32();
                bed._BulletSize = br.ReadInt32();
                bed._ShakeRadius = br.ReadInt16();
                bed._ShakeTime = br.ReadInt32();
                bed._BulletMoveSpeedX = br.ReadInt16();
                bed._BulletMoveSpeedY = br.ReadInt16();
                bed._BulletAcceSpeedX = br.ReadInt16();
                bed._BulletAcceSpeedY = br.ReadInt16();
                bed._BulletRotateSpeed = br.ReadInt16();
                bed._IsRotateOnDirect = br.ReadBoolean();
                bed._IsTurnToTarget = br.ReadBoolean();
                bed._IsAlwaysFollowing = br.ReadBoolean();
                bed._BulletType = br.ReadUInt16();
                bed._ColliderX = br.ReadUInt16();
                bed._ColliderY = br.ReadUInt16();
                bed._IsThrough = br.ReadBoolean();
                BulletDataList.Add(bed);
            }
        }
        catch (Exception e)
        {		
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    public void LoadScenePointData(TextAsset ts)
    {

    }

    /// <summary>
    /// Records are 15 bytes. GetScenePointGroup groups them by round ID.
    /// </summary>
    public void LoadScenePointData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RScenePointData bed = new RScenePointData();
                bed._ID = br.ReadUInt16();
                bed._RoundID = br.ReadUInt16();
                bed._InitDist = br.ReadInt32();
                bed._MEID = br.ReadUInt16();
                bed._IsOpenCount = br.ReadBoolean();
                bed._BGSceneSpeed = br.ReadInt32();
                ScenePointList.Add(bed);
            }
            // Flush has nothing to write on a read-only use of a MemoryStream.
            ms.Flush();
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    /// <summary>
    /// Dialogue lines are keyed by scene level and group, with a speaking order.
    /// GetPlotGroupBySceneId returns them in file order, not sorted by that order.
    /// </summary>
    public void LoadPlotData(byte[] bytes)
    {
        MemoryStream ms = null;
        BinaryReader br = null;
        try
        {
            ms = new MemoryStream(bytes);
            br = new BinaryReader(ms, Encoding.UTF8);
            for (int index = 0; index < ConstPreference.Max_Data_Size; ++index)
            {
                if (br.BaseStream.Position >= br.BaseStream.Length)
                {
                    break;
                }
                RPlotData data = new RPlotData();
                data._ID = br.ReadUInt16();
                data._belongSceneLvID = br.ReadUInt16();
                data._groupId = br.ReadUInt16();
                data._SpeakOrder = br.ReadUInt16();
                data._SpeakerID = br.ReadUInt16();
                int len = br.ReadInt32();
                data._SpeakContent = System.Text.Encoding.UTF8.GetString(br.ReadBytes(len));
                PlotDataList.Add(data);
            }
            ms.Flush();
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
            return;
        }
        finally
        {
            ms.Close();
            br.Close();
            ms = null;
            br = null;
        }
    }

    /// <summary>
    /// Returns every guide entry with this ID in list order, or an empty list when none match.
    /// </summary>
    public List<RGuideData> GetGuideDataByID(ushort ID)
    {
        List<RGuideData> result = new List<RGuideData>();
        foreach (RGuideData rd in GuideList)
        {
            if (rd._ID == ID)
            {
                result.Add(rd);
            }
        }
        return result;
    }

    /// <summary>
    /// Matches on both scene level and group. Leaving out the group selects group 1.
    /// </summary>
    public List<RPlotData> GetPlotGroupBySceneId(ushort SceneLvId, ushort groupId = 1)
    {
        List<RPlotData> result = new List<RPlotData>();
        foreach (RPlotData item in PlotDataList)
        {
            if (item._belongSceneLvID == SceneLvId && item._groupId == groupId)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Filters bullet emitters, not the EmitterGroupList, by _GroupID. The result is a new list
    /// that shares the same record objects.
    /// </summary>
    public ArrayList GetEmitterGroup(ushort groupId)
    {
        ArrayList result = new ArrayList();
        foreach (var item in BulletEmitterList)
        {
            if (((RBulletEmitterData)item)._GroupID == groupId)
            {
                result.Add(item);
            }
        }
        return result;
    }

    public ArrayList GetScenePointGroup(ushort roundId)
    {
        ArrayList result = new ArrayList();
        foreach (var item in ScenePointList)
        {
            if (((RScenePointData)item)._RoundID == roundId)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Scene IDs are numbered from 1001, so index 0 finds ID 1001 and index 4 finds ID 1005. The
    /// sum is cast to ushort, so a sum above 65535 wraps. The result is null when no scene has that
    /// ID.
    /// </summary>
    public RSceneData GetSceneDataByIndex(int index)
    {
        ushort id = (ushort)(index + 1001);
        foreach (RSceneData rd in SceneDataList)
        {
            if (rd._ID == id)
            {
                return rd;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns every monster emitter in the given group, in load order, or an empty list.
    /// </summary>
    public ArrayList GetMonsterEmitterGroup(ushort groupId)
    {
        ArrayList result = new ArrayList();
        foreach (var item in MonsterEmitterList)
        {
            if (((RMonsterEmitterData)item)._GroupID == groupId)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Linear search that returns the first monster with this ID, or null.
    /// </summary>
    public RMonsterData GetMonsterDataById(ushort id)
    {
        foreach (RMonsterData rd in MonsterDataList)
        {
            if (rd._ID == id)
            {
                return rd;
            }
        }
        return null;
    }

    /// <summary>
    /// Linear search of BulletDataList. Every element must be an RBulletData or the foreach cast
    /// throws.
    /// </summary>
    public RBulletData GetBulletDataByID(ushort id)
    {
        foreach (RBulletData rd in BulletDataList)
        {
            if (rd._ID == id)
            {
                return rd;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first item with this ID, or null.
    /// </summary>
    public RItemData GetItemDataById(ushort id)
    {
        foreach (RItemData rd in ItemDataList)
        {
            if (rd._ID == id)
            {
                return rd;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects the items whose _BelongType equals typeId.
    /// </summary>
    public ArrayList GetItemDataByBelongType(ushort typeId)
    {
        ArrayList result = new ArrayList();
        foreach (RItemData rd in ItemDataList)
        {
            if (rd._BelongType == typeId)
            {
                result.Add(rd);
            }
        }
        return result;
    }

    /// <summary>
    /// Applies the same _BelongType filter as GetItemDataByBelongType, treating Id as the type to
    /// match.
    /// </summary>
    public ArrayList GetEquipDataByID(ushort Id)
    {
        ArrayList result = new ArrayList();
        foreach (RItemData rd in ItemDataList)
        {
            if (rd._BelongType == Id)
            {
                result.Add(rd);
            }
        }
        return result;
    }

    /// <summary>
    /// Collects every reward row of the given type, in load order.
    /// </summary>
    public ArrayList GetRewardDataByType(ushort typeId)
    {
        ArrayList result = new ArrayList();
        foreach (RRewardData rd in RewardDataList)
        {
            if (rd._RewardType == typeId)
            {
                result.Add(rd);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the first hero with this ID, or null.
    /// </summary>
    public RHeroData GetHeroDataByID(ushort Id)
    {
        foreach (RHeroData rd in HeroDataList)
        {
            if (rd._ID == Id)
            {
                return rd;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns every drop row in the group, or an empty list when none match.
    /// </summary>
    public ArrayList GetDropListByGroupID(ushort groupId)
    {
        ArrayList result = new ArrayList();
        foreach (var item in DropDataList)
        {
            if (((RDropData)item)._GroupID == groupId)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// The level-up key is heroId * 10 + curLevel, so hero 3 at level 4 looks up ID 34. The key is
    /// cast to ushort and wraps past 65535.
    /// </summary>
    public RLvUpData GetHeroLvUpData(ushort heroId, int curLevel)
    {
        ushort lvId = 0;
        foreach (var item in HeroLvUpDataList)
        {
            lvId = (ushort)(heroId * 10 + curLevel);
            if (((RLvUpData)item)._ID == lvId)
            {
                return ((RLvUpData)item);
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first pet with this ID, or null.
    /// </summary>
    public RPetData GetPetDataByID(ushort Id)
    {
        foreach (RPetData rd in PetDataList)
        {
            if (rd._ID == Id)
            {
                return rd;
            }
        }
        return null;
    }

    /// <summary>
    /// Searches the same level-up table as GetHeroLvUpData, using a wider key. Hero 2, equipment 3
    /// at level 5 gives 2000 + 300 + 5 = 2305. Hero 66 gives 66000, which the ushort cast wraps to
    /// 464.
    /// </summary>
    public RLvUpData GetEquipLvUpData(ushort heroId, int equipId, int curLevel)
    {
        ushort lvId = (ushort)(heroId * 1000 + equipId * 100 + curLevel);
        foreach (var item in HeroLvUpDataList)
        {
            if (((RLvUpData)item)._ID == lvId)
            {
                return ((RLvUpData)item);
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first emitter group with this ID, or null.
    /// </summary>
    public REmitterGroupData GetEmitterGroupByID(ushort id)
    {
        foreach (REmitterGroupData rd in EmitterGroupList)
        {
            if (rd._ID == id)
            {
                return rd;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first move-path point with this ID, or null.
    /// </summary>
    public RMonsterMovePathData GetMovePathDataByID(ushort id)
    {
        foreach (RMonsterMovePathData rd in MonsterMovePathList)
        {
            if (rd._ID == id)
            {
                return rd;
            }
        }
        return null;
    }
    #endregion

    #region 编码/解码相关
    #region 解码

    /// <summary>
    /// Unscrambles and inflates a TextAsset's bytes into dest. When ts is null, dest is left
    /// unchanged. When an exception is caught and logged, dest is also unchanged unless it was
    /// already assigned.
    /// </summary>
    public void DecodingAndDecompress(TextAsset ts, ref byte[] dest)
    {
        try
        {
            if (ts == null)
            {
                return;
            }
            // Copies the asset bytes into a fresh buffer, so the swap below does not touch
            // ts.bytes.
            Stream s = new MemoryStream(ts.bytes);
            byte[] buffer = new byte[s.Length];
            s.Read(buffer, 0, (int)s.Length);
            // Swaps the first two byte pairs, so [A, B, C, D, ...] becomes [C, D, A, B, ...].
            // Input shorter than four bytes throws here, and the throw is caught and logged.
            byte[] b = new byte[2];
            b[0] = buffer[0];
            b[1] = buffer[1];
            buffer[0] = buffer[2];
            buffer[1] = buffer[3];
            buffer[2] = b[0];
            buffer[3] = b[1];

            // dest receives a new array, and whatever array it referred to before is replaced
            // rather than filled.
            dest = Decompress(buffer);
            s.Close();
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());
        }
    }

    /// <summary>
    /// A ZOutputStream built without a level inflates, so the zlib data written in comes out
    /// decompressed in destination.
    /// </summary>
    public byte[] Decompress(byte[] source)
    {
        using (MemoryStream destination = new MemoryStream())
        using (ZOutputStream compressor = new ZOutputStream(destination))
        {
            compressor.Write(source, 0, source.Length);
            // finish pushes out the remaining decompressed bytes. Reading destination before this
            // call can return incomplete data.
            compressor.finish();
            return destination.ToArray();
        }
    }
    #endregion
    #region 编码

    /// <summary>
    /// Same pattern as Decompress, but passing a level makes ZOutputStream deflate. zlib levels run
    /// from 0 (no compression) to 9 (smallest output).
    /// </summary>
    public byte[] Compress(byte[] source, int level)
    {
        using (MemoryStream destination = new MemoryStream())
        using (ZOutputStream compressor = new ZOutputStream(destination, level))
        {
            compressor.Write(source, 0, source.Length);
            compressor.finish();
            return destination.ToArray();
        }
    }
    #endregion

    #endregion
}
