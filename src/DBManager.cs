/*
 * Loads unit and level design data from Resources when the object wakes, keeps it across scene
 * loads, and answers lookups by id or chapter. It also holds the level growth formulas for stats,
 * gold drops and level-up cost. Lookups rely on Awake having filled the lists first.
 */
using System.Collections.Generic;
using UnityEngine;

//Unity DB 관리 
//<UnitBase> : 유닛
public class DBManager : Singleton<DBManager>
{
    // 유닛 DB
    private UnitBaseAsset unitBaseAsset;
    private LevelDesignAsset levelDesignAsset;
    // 유닛 리스트
    private List<UnitBase> unitBaseList = new List<UnitBase>();

    private List<LevelDesign> levelDesignList = new List<LevelDesign>();
    /// <summary>
    /// Maps each chapter id to a chapter name, and is filled once in Awake.
    /// </summary>
    private Dictionary<int, string> chapterNameDic = new Dictionary<int, string>();
    void Start()
    {
    }

    void Awake()
    {
        // Keeps this manager alive when a new scene loads.
        DontDestroyOnLoad(this);
        unitBaseAsset = Resources.Load<UnitBaseAsset>("data/UnitBaseAsset");
        levelDesignAsset = Resources.Load<LevelDesignAsset>("data/LevelDesignAsset");
        // The manager holds the asset's own list object, not a copy.
        unitBaseList = unitBaseAsset.unitBaseList;
        levelDesignList = levelDesignAsset.levelDesignList;
        for (int i = 0; i < levelDesignList.Count; i++)
        {
            // Duplicate chapter ids are skipped, so the first level listed for a chapter gives its
            // name.
            if (!chapterNameDic.ContainsKey(levelDesignList[i].ChapterId))
            {
                chapterNameDic.Add(levelDesignList[i].ChapterId, levelDesignList[i].ChapterName);
            }
        }
    }
    public UnitBase GetUnitBaseById(int id)
    {
        // Linear search that returns the first match; if nothing matches it logs a warning and
        // returns null.
        for (int i = 0; i < unitBaseList.Count; i++)
        {
            if (unitBaseList[i].Id == id)
            {
                return unitBaseList[i];
            }
        }
        Debug.LogWarning("GetUnitBaseById null with id : " + id);
        return null;

    }

    public List<LevelDesign> GetChapterLevelList(int chapterId)
    {
        // A new list is built on each call, in asset order, and is empty when no level matches.
        List<LevelDesign> chapterLevelList = new List<LevelDesign>();
        for (int i = 0; i < levelDesignList.Count; i++)
        {
            if (levelDesignList[i].ChapterId == chapterId)
            {
                chapterLevelList.Add(levelDesignList[i]);
            }
        }
        return chapterLevelList;
    }

    public LevelDesign GetLevelDesign(int levelId)
    {
        for (int i = 0; i < levelDesignList.Count; i++)
        {
            if (levelDesignList[i].Id == levelId)
            {
                return levelDesignList[i];
            }
        }
        Debug.LogWarning("GetLevelDesign null with id : " + levelId);
        return null;
    }

    public List<UnitBase> UnitBaseList
    {
        get
        {
            return unitBaseList;
        }

        set
        {
            unitBaseList = value;
        }
    }

    public List<LevelDesign> LevelDesignList
    {
        get
        {
            return levelDesignList;
        }

        set
        {
            levelDesignList = value;
        }
    }

    public Dictionary<int, string> ChapterNameDic
    {
        get
        {
            return chapterNameDic;
        }
    }

    public float CalculationHP(int baseHp, int hpAdd, int level)
    {
        // Levels below 1 are treated as level 1, so level 1 yields the base value.
        if (level < 1)
        {
            level = 1;
        }
        // For example, base 100, add 10 and level 3 give 100 + 20 + 4 × 0.6 = 122.4.
        return baseHp + hpAdd * (level - 1) + Mathf.Pow(level - 1, 2) * 0.6f;
    }

    public float CalculationAttack(int baseAttack, int attackAdd, int level)
    {
        if (level < 1)
        {
            level = 1;
        }
        // Same shape as HP, but the squared term uses 0.1.
        return baseAttack + attackAdd * (level - 1) + Mathf.Pow(level - 1, 2) * 0.1f;
    }
    /// <summary>
    /// Returns the base speed unchanged; the add and level arguments are ignored.
    /// </summary>
    public float CalculationSpeed(int baseSpeed, int speedAdd, int level)
    {
        //스피드 성장 0
        return baseSpeed;
    }
    public float CalculationDefense(int baseDefense, int defenseAdd, int level)
    {
        // Uses level rather than level - 1 and has no clamp, so level 1 already adds one step.
        return baseDefense + defenseAdd * level;
    }

    public float CalculationDropGold(int dropGold, int dropGoldAdd, int level)
    {
        // No clamp here, so level 0 subtracts one step; base 10, add 2 and level 3 give 10 + 2 × 2
        // × 1.35 = 15.4.
        return dropGold + dropGoldAdd * (level - 1) * 1.35f;
    }

    public int CalculationLevelUpCost(int levelUpCost, int levelUpCostAdd, int level)
    {
        if (level < 1)
        {
            level = 1;
        }
        // The cubic term is truncated by the int cast; base 100, add 50 and level 3 give 100 + 100
        // + 8 × 1.56 = 212.48, which becomes 212.
        return (int)(levelUpCost + levelUpCostAdd * (level - 1) + Mathf.Pow(level - 1, 3) * 1.56f);
    }

}
