/*
 * Keeps the player's saved progress and shared game lookups alive across scenes. Coins, highest
 * cleared level, per-chapter trial level, unit levels and three team slots are read from and
 * written to PlayerPrefs. Start fills the counter table, marks the object to survive scene loads,
 * and then calls Init, which builds the unit-level and team dictionaries from saved values and
 * indexes the icon sprites by name. Coin and HightLevel re-read PlayerPrefs on every get, so their
 * private fields only cache the last value read or written. Unit reads RestrainDic when it
 * computes damage, and the Coin setter announces each change through SGEventManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : Singleton<GameManager>
{
    //是否在战斗场景测试
    public bool testModel = false;

    //是否是首次进入主城场景
    public bool firstEnterMainScene = true;

    //金币银币
    private int coin;

    //当前最高关卡
    private int hightLevel;

    //当前等级
    private int curLevel;

    //最大战斗等级
    private int maxUnitLevel;

    //重来模式当前关卡选择
    private int chapterTrialHightLevel;

    //战斗单位Id 和 等级
    private Dictionary<int, int> unitLevelDic = new Dictionary<int, int>();

    //玩家队伍数据
    private Dictionary<int, int> ownTeamDic = new Dictionary<int, int>();

    //资源Icon
    public Sprite[] iconSprite;

    //资源字典
    private Dictionary<string, Sprite> iconSpriteDic = new Dictionary<string, Sprite>();

    //克制字典
    private Dictionary<int, List<int>> restrainDic = new Dictionary<int, List<int>>();

    /// <summary>
    /// Holds only the latest callback passed to LoadingPanel. If LoadingPanel is called again
    /// before 0.5 s pass, each pending Invoke runs whichever callback is stored when it fires.
    /// </summary>
    private OnShowLoadingPanelCallBack onShowLoadingCallBack;

    //加载界面
    public GameObject loadingPanel;

    /// <summary>
    /// Maps an attacker's tag to the tags it counters. Unit.CaculateDamage indexes this directly
    /// with each nonzero tag, so every tag a unit can carry must be a key here, or the lookup
    /// throws KeyNotFoundException.
    /// </summary>
    public Dictionary<int, List<int>> RestrainDic
    {
        get
        {
            return restrainDic;
        }
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Dictionary.Add throws on a duplicate key, so the table is emptied before it is filled.
        restrainDic.Clear();
        // The relation is one-way per entry. MEAT counters SPEED, but SPEED's list has no MEAT.
        // Some pairs are mutual, such as SHORT_NORMAL and LONG_NORMAL, and for those both damage
        // adjustments in CaculateDamage apply and cancel out.
        restrainDic.Add(ConstVar.UNIT_TAG_SHORT_NORMAL, new List<int>() { ConstVar.UNIT_TAG_LONG_NORMAL, ConstVar.UNIT_TAG_LONG_FIRE });
        restrainDic.Add(ConstVar.UNIT_TAG_SHORT_HEAVY, new List<int>() { ConstVar.UNIT_TAG_LONG_NORMAL, ConstVar.UNIT_TAG_LONG_FIRE });
        restrainDic.Add(ConstVar.UNIT_TAG_MEAT, new List<int>() { ConstVar.UNIT_TAG_SPEED });
        restrainDic.Add(ConstVar.UNIT_TAG_FLY, new List<int>() { ConstVar.UNIT_TAG_SHORT_NORMAL, ConstVar.UNIT_TAG_SHORT_HEAVY, ConstVar.UNIT_TAG_MEAT });
        restrainDic.Add(ConstVar.UNIT_TAG_MAGIC, new List<int>() { ConstVar.UNIT_TAG_SHORT_HEAVY, ConstVar.UNIT_TAG_FLY, ConstVar.UNIT_TAG_LONG_NORMAL });
        restrainDic.Add(ConstVar.UNIT_TAG_LONG_NORMAL, new List<int>() { ConstVar.UNIT_TAG_SHORT_NORMAL, ConstVar.UNIT_TAG_SHORT_HEAVY, ConstVar.UNIT_TAG_SPEED });
        restrainDic.Add(ConstVar.UNIT_TAG_LONG_FIRE, new List<int>() { ConstVar.UNIT_TAG_SHORT_HEAVY, ConstVar.UNIT_TAG_MEAT, ConstVar.UNIT_TAG_SPEED });
        restrainDic.Add(ConstVar.UNIT_TAG_SPEED, new List<int>() { ConstVar.UNIT_TAG_SHORT_HEAVY, ConstVar.UNIT_TAG_LONG_NORMAL });



        DontDestroyOnLoad(this);//切换场景不被摧毁
        // Init needs DBManager's unit list to be loaded and iconSprite to be assigned in the
        // Inspector.
        Init();

        Application.targetFrameRate = 30;

        // Clears this saved key at launch, so a value written in an earlier run is not read in
        // this one.
        PlayerPrefs.DeleteKey(ConstVar.BATTLE_RESULT_GO_LEVEL_ID);

        firstEnterMainScene = true;
    }

    void Update()
    {
    }
    /// <summary>
    /// 初始化人物等级
    /// </summary>
    void Init()
    {
        InitUnitLevelDic();
        InitOwnTeamDic();
        // These go through the property getters, which reload from PlayerPrefs. Coin falls back to
        // INIT_GOLD and HightLevel to 0 when nothing is saved.
        coin = this.Coin;
        hightLevel = this.HightLevel;

        // Add throws on a repeated name and dereferences each element, so every sprite in the
        // array must be non-null and have a distinct name.
        for (int i = 0; i < iconSprite.Length; i++)
        {
            iconSpriteDic.Add(iconSprite[i].name, iconSprite[i]);
        }

        // In test mode, a balance under 2000 is raised to 200000 through the setter, which saves
        // it and fires COIN_CHANGE.
        if (testModel && Coin < 2000)
        {
            Coin = 200000;
        }
    }

    void InitUnitLevelDic()
    {
        // Adds one entry per unit row. A missing or zero saved level stays 0, except units 1 and
        // 2, which start at level 1. A repeated Id in the list would make Add throw.
        List<UnitBase> unitBaseList = DBManager.Instance.UnitBaseList;
        Debug.Log(unitBaseList.Count + "   -----------   ");
        for (int i = 0, max = unitBaseList.Count; i < max; i++)
        {
            int unitId = unitBaseList[i].Id;
            int level = PlayerPrefs.GetInt(string.Format(ConstVar.PlayerPrefs_UNIT_LEVEL, unitId), 0);
            if (level == 0)
            {
                if (unitId == 1)
                {
                    level = 1;
                }
                else if (unitId == 2)
                {
                    level = 1;
                }
            }
            Debug.Log("id : " + unitId);
            UnitLevelDic.Add(unitId, level);
        }
    }

    void InitOwnTeamDic()
    {
        // Team slots are keyed 1 to 3, and a stored id of 0 marks an empty slot.
        for (int i = 0; i < 3; i++)
        {
            int id = PlayerPrefs.GetInt(string.Format(ConstVar.PlayerPrefs_OWN_TEAM_LIST, (i + 1)), 0);
            ownTeamDic.Add(i + 1, id);
        }
    }

    /// <summary>
    /// Acts as a toggle. If id already sits in a slot, that slot is emptied; otherwise id goes into
    /// the lowest empty slot. Example: with slots {1:5, 2:0, 3:7}, a call with 9 fills slot 2 and a
    /// second call with 9 empties it. When all three slots are taken, a new id is not added.
    /// </summary>
    public void UpdateOwnTeam(int id)
    {
        if (ownTeamDic.ContainsValue(id))
        {
            for (int i = 0; i < 3; i++)
            {
                if (ownTeamDic[i + 1] == id)
                {
                    ownTeamDic[i + 1] = 0;

                    PlayerPrefs.SetInt(string.Format(ConstVar.PlayerPrefs_OWN_TEAM_LIST, (i + 1)), 0);
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (ownTeamDic[i + 1] == 0)
                {
                    ownTeamDic[i + 1] = id;
                    PlayerPrefs.SetInt(string.Format(ConstVar.PlayerPrefs_OWN_TEAM_LIST, (i + 1)), id);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Any index outside 1 to 3 returns 0, the same value as an empty slot.
    /// </summary>
    public int GetOwnTeamPosId(int index)
    {
        if (ownTeamDic.ContainsKey(index))
            return ownTeamDic[index];

        return 0;
    }

    /// <summary>
    /// 升级刷新数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="level"></param>
    public void UpdateUnitLevelDic(int id, int level)
    {
        // The level is always saved, but the in-memory dictionary is only updated for ids it
        // already holds.
        PlayerPrefs.SetInt(string.Format(ConstVar.PlayerPrefs_UNIT_LEVEL, id), level);
        if (UnitLevelDic.ContainsKey(id))
        {
            UnitLevelDic[id] = level;
        }
    }

    public void UpdateCoin(float _value)
    {
        // The cast truncates toward zero, so 12.9 adds 12 and -3.7 subtracts 3.
        Coin += (int)_value;
    }

    public int Coin
    {
        get
        {
            coin = PlayerPrefs.GetInt(ConstVar.PlayerPrefs_GOLD, ConstVar.INIT_GOLD);
            return coin;
        }
        set
        {
            coin = value;
            PlayerPrefs.SetInt(ConstVar.PlayerPrefs_GOLD, coin);
            // Listeners receive the new balance as the first element of the argument array.
            Singleton<SGEventManager>.Instance.TriggerEvent(EventEnum.COIN_CHANGE, new object[] { coin });
        }
    }

    public int ChapterTrialHightLevel(int chapterID)
    {
        // Each chapter has its own key and defaults to 0. The field only keeps the last value
        // read.
        chapterTrialHightLevel = PlayerPrefs.GetInt(string.Format(ConstVar.PlayerPrefs_CHAPTER_TRIAL_HIGHT_LEVEL, chapterID), 0);
        return chapterTrialHightLevel;
    }

    public void SetChapterTrialHightLevel(int chapterID, int id)
    {
        PlayerPrefs.SetInt(string.Format(ConstVar.PlayerPrefs_CHAPTER_TRIAL_HIGHT_LEVEL, chapterID), id);
    }

    public int HightLevel
    {
        get
        {
            hightLevel = PlayerPrefs.GetInt(ConstVar.PlayerPrefs_HIGHT_LEVEL, 0);
            return hightLevel;
        }
        set
        {
            hightLevel = value;
            PlayerPrefs.SetInt(ConstVar.PlayerPrefs_HIGHT_LEVEL, hightLevel);
        }
    }

    /// <summary>
    /// Takes MaxLevel from the level-design row of the highest cleared level. When HightLevel is 0
    /// or lower, it falls back to row 1.
    /// </summary>
    public int MaxUnitLevel
    {
        get
        {
            if (HightLevel > 0)
            {
                maxUnitLevel = DBManager.Instance.GetLevelDesign(HightLevel).MaxLevel;
            }
            else
            {
                maxUnitLevel = DBManager.Instance.GetLevelDesign(1).MaxLevel;
            }

            return maxUnitLevel;
        }
    }

    public int CurLevel
    {
        get
        {
            return curLevel;
        }

        set
        {
            curLevel = value;
        }
    }

    /// <summary>
    /// 获取最新章节ID
    /// </summary>
    /// <returns></returns>
    public int HightChapterID()
    {
        int ret = 0;
        // Below 60 this returns the chapter of the next level, HightLevel + 1. At 60 or above it
        // uses HightLevel itself. Example: HightLevel 0 reads level 1's chapter, and HightLevel 60
        // reads level 60's chapter.
        if (HightLevel < 60)
        {
            ret = DBManager.Instance.GetLevelDesign(HightLevel + 1).ChapterId;
        }
        else
        {
            ret = DBManager.Instance.GetLevelDesign(HightLevel).ChapterId;
        }
        return ret;
    }

    public Dictionary<int, int> UnitLevelDic
    {
        get
        {
            return unitLevelDic;
        }

        set
        {
            unitLevelDic = value;
        }
    }

    /// <summary>
    /// Returns null when no sprite with that name was registered in Init.
    /// </summary>
    public Sprite GetIconSpriteByName(string name)
    {
        if (iconSpriteDic.ContainsKey(name))
            return iconSpriteDic[name];

        return null;
    }

    public Dictionary<int, int> OwnTeamDic
    {
        get
        {
            return ownTeamDic;
        }
    }

    public void LoadingPanel(bool show, OnShowLoadingPanelCallBack callBack = null)
    {
        // The panel is shown or hidden at once. Only the callback is delayed.
        loadingPanel.SetActive(show);

        if (callBack != null)
        {
            this.onShowLoadingCallBack = callBack;
            // Invoke finds LoadingCallBack by its name string, so the string and the method name
            // must stay the same.
            this.Invoke("LoadingCallBack", 0.5f);
        }
    }

    void LoadingCallBack()
    {
        if (onShowLoadingCallBack != null)
        {
            onShowLoadingCallBack();
        }
    }

    public void SetTagColor(Image tagBg, Image tag, int tagIndex)
    {
        tagBg.color = GetTagColor(tagIndex);
        // The background and the icon get the same color.
        tag.color = GetTagColor(tagIndex);
    }

    /// <summary>
    /// Tags 1 to 8 map to UNIT_TAG_COLOR1 to UNIT_TAG_COLOR8. Any other value returns Color.red,
    /// which is also tag 7's default.
    /// </summary>
    Color GetTagColor(int tag)
    {
        Color ret = Color.red;
        switch (tag)
        {
            case 1:
                ret = UNIT_TAG_COLOR1;
                break;
            case 2:
                ret = UNIT_TAG_COLOR2;
                break;
            case 3:
                ret = UNIT_TAG_COLOR3;
                break;
            case 4:
                ret = UNIT_TAG_COLOR4;
                break;
            case 5:
                ret = UNIT_TAG_COLOR5;
                break;
            case 6:
                ret = UNIT_TAG_COLOR6;
                break;
            case 7:
                ret = UNIT_TAG_COLOR7;
                break;
            case 8:
                ret = UNIT_TAG_COLOR8;
                break;
            default:
                break;
        }

        return ret;
    }

    void OnApplicationFocus(bool hasFocus)
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
        }
    }

    #region 颜色
    /// <summary>
    /// 类别颜色
    /// </summary>
    public Color UNIT_TAG_COLOR1 = Color.yellow;
    /// <summary>
    /// These are public serialized fields, so values set on the component in the Inspector replace
    /// these initial colors.
    /// </summary>
    public Color UNIT_TAG_COLOR2 = new Color(0f, 165f / 255f, 112f / 255f);
    public Color UNIT_TAG_COLOR3 = new Color(185f / 255f, 51f / 255f, 56f / 255f);
    public Color UNIT_TAG_COLOR4 = Color.cyan;
    public Color UNIT_TAG_COLOR5 = new Color(1, 0, 1);
    public Color UNIT_TAG_COLOR6 = Color.green;
    public Color UNIT_TAG_COLOR7 = Color.red;
    public Color UNIT_TAG_COLOR8 = new Color(0.5f, 0.5f, 1f);
    #endregion
}
