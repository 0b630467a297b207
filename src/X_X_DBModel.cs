/*
 * Defines the data tables for levels and units. LevelDesignAsset and UnitBaseAsset are
 * ScriptableObject assets, each holding a list of serializable rows: LevelDesign and UnitBase.
 * Every column is a public int or string field that Unity serializes, paired with a property that
 * reads and writes that same field. BattleResultUI gets LevelDesign rows by id through
 * DBManager.GetLevelDesign and compares their chapterId to pick the next level. Both row types
 * implement ICloneable through MemberwiseClone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LevelDesignAsset: ScriptableObject {
    /// <summary>
    /// The public field is what Unity stores in the asset. The property hands back that same list
    /// object, so edits through it change the asset's data.
    /// </summary>
    public List<LevelDesign> levelDesignList;
    public List<LevelDesign> LevelDesignList {
        get{ return levelDesignList; }
        set { levelDesignList = value; }
    }
}

[Serializable]
public class LevelDesign : ICloneable {
    //id
    public int id;
    /// <summary>
    /// Unity serializes by field name, so renaming a field such as id loses its values in existing
    /// assets. The property can be renamed freely because it is not serialized.
    /// </summary>
    public int Id { get { return id; } set { id = value; } }

    //关卡名称
    public string levelName;
    public string LevelName { get { return levelName; } set { levelName = value; } }

    // 场景名称
    public string scene;
    public string Scene { get { return scene; } set { scene = value; } }

    // 章节id
    public int chapterId;
    /// <summary>
    /// BattleResultUI advances from id to id + 1 only when both rows have the same chapterId, so a
    /// chapter's levels need consecutive ids.
    /// </summary>
    public int ChapterId { get { return chapterId; } set { chapterId = value; } }

    //章节名称
    public string chapterName;
    public string ChapterName { get { return chapterName; } set { chapterName = value; } }

    // 出场敌人1
    public int enemy1;
    public int Enemy1 { get { return enemy1; } set { enemy1 = value; } }

    // 出场敌人1等级
    public int enemy1Level;
    public int Enemy1Level { get { return enemy1Level; } set { enemy1Level = value; } }

    // 出场敌人2
    public int enemy2;
    public int Enemy2 { get { return enemy2; } set { enemy2 = value; } }

    // 出场敌人2等级
    public int enemy2Level;
    public int Enemy2Level { get { return enemy2Level; } set { enemy2Level = value; } }
    // 出场敌人3
    public int enemy3;
    public int Enemy3 { get { return enemy3; } set { enemy3 = value; } }

    // 出场敌人3等级
    public int enemy3Level;
    public int Enemy3Level { get { return enemy3Level; } set { enemy3Level = value; } }

    //说明
    public string levelDescript;  
    public string LevelDescript { get { return levelDescript; } set { levelDescript = value; } }

    //最大波数
    public int maxLevel;
    public int MaxLevel { get { return maxLevel; } set { maxLevel = value; } }

    /// <summary>
    /// MemberwiseClone gives a shallow copy, but every field here is an int or an immutable string,
    /// so changing the copy's fields leaves the original untouched.
    /// </summary>
    public object Clone() {
        return this.MemberwiseClone();
    }
}


[Serializable]
public class UnitBaseAsset: ScriptableObject {
    /// <summary>
    /// Same pattern as LevelDesignAsset: the property exposes the stored list itself.
    /// </summary>
    public List<UnitBase> unitBaseList;
    public List<UnitBase> UnitBaseList {
        get{ return unitBaseList; }
        set { unitBaseList = value; }
    }
}

/// <summary>
/// One unit row, keyed by id like LevelDesign. All columns are ints or strings, and the setters
/// store values as given with no range checks.
/// </summary>
[Serializable]
public class UnitBase : ICloneable {
    //id
    public int id;
    public int Id { get { return id; } set { id = value; } }

    //名称
    public string name;
    /// <summary>
    /// The property Name wraps the field name. Neither touches a UnityEngine.Object name, since
    /// UnitBase is a plain class.
    /// </summary>
    public string Name { get { return name; } set { name = value; } }

    //类型
    public int type;
    public int Type { get { return type; } set { type = value; } }

    //子类型
    public int subType;
    public int SubType { get { return subType; } set { subType = value; } }

    //对抗标签1
    public int tag1;
    public int Tag1 { get { return tag1; } set { tag1 = value; } }

    //对抗标签2
    public int tag2;
    public int Tag2 { get { return tag2; } set { tag2 = value; } }

    //说明
    public string desc;
    public string Desc { get { return desc; } set { desc = value; } }

    //模型
    public string model;
    public string Model { get { return model; } set { model = value; } }

    //icon
    public string icon;
    public string Icon { get { return icon; } set { icon = value; } }

    //价格 伤害
    public int price;
    public int Price { get { return price; } set { price = value; } }

    public int priceAdd;
    public int PriceAdd { get { return priceAdd; } set { priceAdd = value; } }

    //血量
    public int hp;
    public int Hp { get { return hp; } set { hp = value; } }

    public int hpAdd;
    public int HpAdd { get { return hpAdd; } set { hpAdd = value; } }

    //速度
    public int speed;
    public int Speed { get { return speed; } set { speed = value; } }

    public int speedAdd;
    public int SpeedAdd { get { return speedAdd; } set { speedAdd = value; } }

    //攻击力
    public int attack;
    public int Attack { get { return attack; } set { attack = value; } }

    public int attackAdd;
    public int AttackAdd { get { return attackAdd; } set { attackAdd = value; } }

    //防御力
    public int defense;
    public int Defense { get { return defense; } set { defense = value; } }

    public int desfenseAdd;
    /// <summary>
    /// Keep the field spelled desfenseAdd, because existing asset data is stored under that
    /// serialized name.
    /// </summary>
    public int DesfenseAdd { get { return desfenseAdd; } set { desfenseAdd = value; } }

    //制造时间
    public int buildTime;
    public int BuildTime { get { return buildTime; } set { buildTime = value; } }

    //攻击距离
    public int attackDistance;
    public int AttackDistance { get { return attackDistance; } set { attackDistance = value; } }

    //攻击等待时间
    public int attackWaitTime;
    public int AttackWaitTime { get { return attackWaitTime; } set { attackWaitTime = value; } }

    //产生单位数量
    public int spawnCount;
    public int SpawnCount { get { return spawnCount; } set { spawnCount = value; } }    

    //产生单位ID
    public int spawnUnitId;
    public int SpawnUnitId { get { return spawnUnitId; } set { spawnUnitId = value; } }

    //产生单位等待时间
    public int spawnWaitTime;
    public int SpawnWaitTime { get { return spawnWaitTime; } set { spawnWaitTime = value; } }

    //产生等级
    public int spawnUnitLevel;
    public int SpawnUnitLevel { get { return spawnUnitLevel; } set { spawnUnitLevel = value; } }

    //掉落金币
    public int dropGold;
    public int DropGold { get { return dropGold; } set { dropGold = value; } }

    public int dropGoldAdd;
    public int DropGoldAdd { get { return dropGoldAdd; } set { dropGoldAdd = value; } }

    //升级消耗
    public int levelUpCost;
    public int LevelUpCost { get { return levelUpCost; } set { levelUpCost = value; } }

    public int levelUpCostAdd;
    public int LevelUpCostAdd { get { return levelUpCostAdd; } set { levelUpCostAdd = value; } }

    //是否显示
    public int isShow;
    public int IsShow { get { return isShow; } set { isShow = value; } }

    public int aoeRadius;
    public int AoeRadius { get { return aoeRadius; } set { aoeRadius = value; } }


    /// <summary>
    /// Same shallow copy as LevelDesign.Clone. With only int and string fields the copy is
    /// independent, but callers must cast the returned object back to UnitBase.
    /// </summary>
    public object Clone() {
        return this.MemberwiseClone();
    }

}
