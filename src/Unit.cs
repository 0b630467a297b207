/*
 * Runs one battle unit as a per-frame state machine. Init loads stats for UnitId and level from
 * DBManager, configures the NavMeshAgent and health bar, and decides which unit types this unit
 * may target. Update then dispatches THINK, MOVE, ATTACK, SUMMON or DIE while the battle is
 * running. THINK picks the nearest enemy unit and building and chooses whether to move or attack.
 * Damage is dealt only when AttackTarget or AttackTargetAOE is called from outside Update.
 * CaculateDamage scales Attack by GameManager's counter table and by both units' health ratios,
 * and a dying enemy adds its DropGold to the player's coins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public partial class Unit : MonoBehaviour
{
    /// <summary>
    /// 当前的自定义状态
    /// </summary>
    private UnitState unitState;
    /// <summary>
    /// 用于测试，检查权重
    /// </summary>
    public bool testModel = false;

    /// <summary>
    /// Update does nothing until Init sets this, so UnitId, Level and camp must be set before Init
    /// is called.
    /// </summary>
    private bool init = false;
    private bool isAttack;
    private float attackRate = float.PositiveInfinity;     //攻击频率
    /// <summary>
    /// Scratch flags that CaculateDamage resets at the start of every call.
    /// </summary>
    private bool restraint;
    private bool restrained;

    /// <summary>
    /// Seconds counted toward SpawnWaitTime. ResetSummon sets it back to 0.
    /// </summary>
    private float curSpawnWaiteTime;
    /// <summary>
    /// Set once the spawn animation has been started, so BHSummon does not set the animator flags
    /// again every frame.
    /// </summary>
    private bool summon;
    /// <summary>
    /// HUD引导
    /// </summary>
    private bl_Guidance hudGuidance;
    /// <summary>
    /// HPHUD
    /// </summary>
    private HUDUI hudUI;
    /// <summary>
    /// HPHUD文本浮动
    /// </summary>
    private bl_HUDText hudText;
    /// <summary>
    /// 可以攻击的类型
    /// </summary>
    private List<int> targetType = new List<int>();
    /// <summary>
    /// 攻击发射位置
    /// </summary>
    private Transform fireTsf;
    private UnitBase unitBase;

    private int unitId;
    /// <summary>
    /// Offset from the unit's pivot to its firing point, which FirePos adds to the current
    /// position.
    /// </summary>
    public Vector3 unitPos = new Vector3(0, 1, 0);

    public string attackTag;                        //可以攻击的Tag
    /// <summary>
    /// Tag that FindClosestBuilding passes to FindGameObjectsWithTag.
    /// </summary>
    public string attackBuildingTag;                        //可以攻击的Tag
    private Unit targetUnit;

    /// <summary>
    /// 战斗阵营
    /// </summary>
    public Camp camp;
    NavMeshAgent agent;
    List<Unit> enemies;
    Animator[] animators;

    //血条
    private GameObject health;
    private GameObject healthbar;
    //选中标志
    private GameObject selectObj;
    //可攻击的建筑
    private GameObject[] buildings;
    /// <summary>
    /// Only searched again when it is null. A destroyed building compares equal to null in Unity.
    /// </summary>
    private GameObject targetBuilding;
    //伤害飘字颜色
    private Color hudColor;

    ParticleSystem dustEffect;
    public ParticleSystem dieEffect;


    public Vector3 FirePos
    {
        get
        {
            return this.transform.position + unitPos;
        }
    }

    public Transform FireTsf
    {
        get
        {
            return fireTsf;
        }
    }

    //战斗结束掉落的金钱
    private float dropGold;

    //现在等级
    private int level;

    //最大血量
    private float maxHp;

    //当前血量
    private float curHp;

    //攻击力
    private float attack;

    //当前击杀金钱
    public float DropGold
    {
        get
        {
            return dropGold;
        }

        set
        {
            dropGold = value;
        }
    }

    public int UnitId
    {
        get
        {
            return unitId;
        }

        set
        {
            unitId = value;
        }
    }

    public int Level
    {
        get
        {
            return level;
        }

        set
        {
            level = value;
        }
    }

    public float CurHp
    {
        get
        {
            return curHp;
        }

        set
        {
            // Any value below 1, such as 0.5, switches the unit to DIE, and the next Update runs
            // BHDie.
            curHp = value;
            if (curHp < 1)
            {
                unitState = UnitState.DIE;
            }
        }
    }

    public float MaxHp
    {
        get
        {
            return maxHp;
        }

        set
        {
            maxHp = value;
        }
    }

    public float Attack
    {
        get
        {
            return attack;
        }

        set
        {
            attack = value;
        }
    }

    public float Speed
    {
        get
        {
            return speed;
        }

        set
        {
            speed = value;
        }
    }

    public int AttackWaitTime
    {
        get
        {
            return attackWaitTime;
        }

        set
        {
            attackWaitTime = value;
        }
    }

    public float AttackDistance
    {
        get
        {
            return attackDistance;
        }

        set
        {
            attackDistance = value;
        }
    }

    public int SpawnCount
    {
        get
        {
            return spawnCount;
        }

        set
        {
            spawnCount = value;
        }
    }

    public float SpawnWaitTime
    {
        get
        {
            return spawnWaitTime;
        }

        set
        {
            spawnWaitTime = value;
        }
    }

    public int SpawnUnitId
    {
        get
        {
            return spawnUnitId;
        }

        set
        {
            spawnUnitId = value;
        }
    }

    public int SpawnUnitLevel
    {
        get
        {
            return spawnUnitLevel;
        }

        set
        {
            spawnUnitLevel = value;
        }
    }

    public GameObject TargetBuilding
    {
        get
        {
            return targetBuilding;
        }
    }

    public Unit TargetUnit
    {
        get
        {
            return targetUnit;
        }

        set
        {
            targetUnit = value;
        }
    }

    private int attackWaitTime;
    private float attackDistance;
    private float speed;
    private int spawnUnitId;
    private int spawnCount;
    private float spawnWaitTime;
    private int spawnUnitLevel;

    float callMoveDur = 0.1f;

    void Start()
    {
        // The scene needs HUDUI and bl_HUDText objects. The attack methods use hudText to show
        // damage numbers.
        hudUI = GameObject.FindObjectOfType<HUDUI>();
        hudText = GameObject.FindObjectOfType<bl_HUDText>();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // The prefab needs children named Health, selected object and Health/Healthbar, otherwise
        // dereferencing the missing Find result throws. The dust child is optional.
        agent = this.gameObject.GetComponent<NavMeshAgent>();
        animators = this.gameObject.GetComponentsInChildren<Animator>();
        health = transform.Find("Health").gameObject;
        selectObj = transform.Find("selected object").gameObject;
        healthbar = health.transform.Find("Healthbar").gameObject;
        health.SetActive(false);
        if (this.transform.Find("dust"))
        {
            dustEffect = this.transform.Find("dust").gameObject.GetComponent<ParticleSystem>();
        }

        unitBase = DBManager.Instance.GetUnitBaseById(UnitId);

        // HP is derived from base HP, its growth value and level. MaxHp copies this starting
        // value.
        this.CurHp = DBManager.Instance.CalculationHP(unitBase.Hp, unitBase.HpAdd, level);
        this.MaxHp = this.CurHp;
        this.Attack = DBManager.Instance.CalculationAttack(unitBase.Attack, unitBase.AttackAdd, level);
        this.AttackDistance = unitBase.AttackDistance;
        this.AttackWaitTime = unitBase.AttackWaitTime;
        this.Speed = unitBase.Speed;

        this.SpawnUnitId = unitBase.SpawnUnitId;
        this.SpawnUnitLevel = unitBase.SpawnUnitLevel;
        this.SpawnWaitTime = unitBase.SpawnWaitTime;
        this.SpawnCount = unitBase.SpawnCount;
        this.DropGold = DBManager.Instance.CalculationDropGold(unitBase.DropGold, unitBase.DropGoldAdd, level);

        healthbar.GetComponent<UnityEngine.UI.Slider>().maxValue = MaxHp;
        // Stopping at attack range lets the agent halt as soon as the target can be hit.
        agent.stoppingDistance = AttackDistance;
        agent.speed = Speed;

        FindClosestBuilding();

        // hudColor and hudGuidance style the damage numbers this unit causes: green, guided
        // LeftDown, for enemy attackers, and red, guided RightDown, for own attackers. Any other
        // camp keeps the defaults.
        if (camp == Camp.ENEMY)
        {
            selectObj.SetActive(false);
            hudColor = Color.green;
            hudGuidance = bl_Guidance.LeftDown;
        }
        else if (camp == Camp.OWN)
        {
            selectObj.SetActive(true);
            hudColor = Color.red;
            hudGuidance = bl_Guidance.RightDown;
        }
        // Ground short-range units may target only ground units, while ground long-range and air
        // units may target both. Any other Type and SubType pair leaves the list empty, so
        // FindClosestTarget never picks a unit.
        if (unitBase.Type == ConstVar.UNIT_TYPE_GROUND && unitBase.SubType == ConstVar.UNIT_SUB_TYPE_SHORT_RANGE)
        {
            //地面近战
            targetType.Add(ConstVar.UNIT_TYPE_GROUND);
        }
        else if (unitBase.Type == ConstVar.UNIT_TYPE_GROUND && unitBase.SubType == ConstVar.UNIT_SUB_TYPE_LONG_RANGE)
        {
            //地面远程
            targetType.Add(ConstVar.UNIT_TYPE_GROUND);
            targetType.Add(ConstVar.UNIT_TYPE_AIR);
        }
        else if (unitBase.Type == ConstVar.UNIT_TYPE_AIR)
        {
            //空中远程
            targetType.Add(ConstVar.UNIT_TYPE_GROUND);//攻击地面单位
            targetType.Add(ConstVar.UNIT_TYPE_AIR);//攻击空中单位
        }

        // An empty child object marks the firing point at FirePos. With the default unitPos, that
        // is one unit above the pivot.
        GameObject go = new GameObject();
        fireTsf = go.transform;
        fireTsf.parent = this.gameObject.transform;
        FireTsf.position = this.FirePos;



        unitState = UnitState.THINK;
        // Set last, so Update only starts once every field above is ready.
        init = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!init)
            return;

        // Unless testModel is set, a battle that is not running stops the attack animation and
        // skips all behavior, including the spawn timer.
        if (!testModel && Singleton<BattleManager>.Instance.BattleState != BattleState.Running)
        {
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].SetBool("Attacking", false);
            }

            return;
        }

        //生产
        if (SpawnUnitId > 0)
        {
            // The timer counts up only while it is below SpawnWaitTime. On the frame it passes,
            // for example above 5 s when SpawnWaitTime is 5, the agent stops and the unit enters
            // SUMMON. The timer then stays there until ResetSummon zeroes it.
            if (curSpawnWaiteTime < SpawnWaitTime)
            {
                curSpawnWaiteTime += Time.deltaTime;
                if (curSpawnWaiteTime > SpawnWaitTime)
                {
                    summon = false;
                    agent.Stop();
                    unitState = UnitState.SUMMON;
                }
            }
        }

        switch (unitState)
        {
            case UnitState.THINK:
                BHThink();
                break;
            case UnitState.MOVE:
                BHMove();
                break;
            case UnitState.SUMMON:
                BHSummon();
                break;
            case UnitState.ATTACK:
                BHAttack();
                break;
            case UnitState.DIE:
                BHDie();
                break;
        }

    }

    #region Action
    /// <summary>
    /// 思考行为
    /// </summary>
    void BHThink()
    {
        // Catches health that dropped below 1 while the state was not yet DIE.
        if (CurHp < 1)
        {
            unitState = UnitState.DIE;
            return;
        }

        // A new target is sought only when the current one is null. A destroyed unit compares
        // equal to null.
        if (null == TargetUnit)
            FindClosestTarget();

        if (null == TargetBuilding)
            FindClosestBuilding();


        if (null != targetBuilding)
        {
            // While this unit is within WIN_DISTANCE of its building, TriggerResult is called on
            // every THINK pass.
            if (Vector3.Distance(targetBuilding.transform.position, this.gameObject.transform.position) < ConstVar.WIN_DISTANCE)
            {
                Singleton<BattleManager>.Instance.TriggerResult(this.camp);
            }
        }

        // An enemy unit takes priority over the building. A unit out of range means MOVE and a
        // unit in range means ATTACK. With no unit, a building farther than WIN_DISTANCE means
        // MOVE. Otherwise the state stays THINK.
        if (targetUnit != null && Vector3.Distance(targetUnit.transform.position, this.gameObject.transform.position) > AttackDistance)
        {
            unitState = UnitState.MOVE;
            agent.Resume();
        }
        else if (targetUnit != null && Vector3.Distance(targetUnit.transform.position, this.gameObject.transform.position) <= AttackDistance)
        {
            unitState = UnitState.ATTACK;
            agent.Stop();
        }
        else if (targetBuilding != null && Vector3.Distance(targetBuilding.transform.position, this.gameObject.transform.position) > ConstVar.WIN_DISTANCE)
        {
            unitState = UnitState.MOVE;
            agent.Resume();
        }
    }
    /// <summary>
    /// 移动行为
    /// </summary>
    void BHMove()
    {
        //非空，设置目的地为敌方单位的位置
        if (targetUnit != null)
        {
            // The destination is refreshed every frame to follow a moving target. The stopping
            // distance is set again because the building branch sets it to 1.4.
            if (Vector3.Distance(targetUnit.transform.position, this.gameObject.transform.position) > AttackDistance)
            {
                if (agent.enabled)
                {
                    agent.SetDestination(targetUnit.transform.position);
                    agent.stoppingDistance = AttackDistance;
                }
                for (int i = 0; i < animators.Length; i++)
                {
                    animators[i].SetBool("Attacking", false);
                }
            }
            else
            {
                // Once in range, THINK switches to ATTACK on the next frame.
                unitState = UnitState.THINK;
            }
        }
        else
        {
            // With no unit target, a search runs every frame. Even if it finds one, this frame
            // still heads toward the building.
            FindClosestTarget();
            if (targetBuilding != null)
            {
                if (Vector3.Distance(targetBuilding.transform.position, this.gameObject.transform.position) > ConstVar.WIN_DISTANCE)
                {
                    if (agent.enabled)
                    {
                        agent.SetDestination(targetBuilding.transform.position);
                        agent.stoppingDistance = 1.4f;
                    }

                    for (int i = 0; i < animators.Length; i++)
                    {
                        animators[i].SetBool("Attacking", false);
                    }
                }
                else
                {
                    unitState = UnitState.THINK;

                    // Reaching the building ends the battle in this camp's favor, the same as in
                    // BHThink.
                    Singleton<BattleManager>.Instance.TriggerResult(this.camp);
                }
            }
            else
            {
                // With neither a unit nor a building, the unit idles in THINK.
                unitState = UnitState.THINK;
            }
        }
    }
    /// <summary>
    /// 攻击行为
    /// </summary>
    void BHAttack()
    {
        // Attacking continues while the target is alive and in range. A target already marked DIE
        // sends this unit back to THINK.
        if (null != targetUnit && targetUnit.unitState != UnitState.DIE)
        {
            //目标脱离攻击列表
            if (Vector3.Distance(targetUnit.transform.position, this.gameObject.transform.position) > AttackDistance)
            {
                unitState = UnitState.THINK;
            }
            else
            {
                Vector3 targetFocus = targetUnit.transform.position;
                // Copying this unit's own height keeps LookAt turning only around the vertical
                // axis.
                targetFocus.y = transform.position.y;
                transform.LookAt(targetFocus);

                for (int i = 0; i < animators.Length; i++)
                {
                    animators[i].SetBool("Attacking", true);
                    attackRate = 0;
                }
            }
        }
        else
        {
            unitState = UnitState.THINK;
        }
    }

    void BHSummon()
    {
        // The flags are set only once. The unit then stays in SUMMON with its agent stopped until
        // something calls ResetSummon.
        if (!summon)
        {
            summon = true;

            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].SetBool("Spawning", true);
                animators[i].SetBool("Attacking", false);
            }
        }
    }

    /// <summary>
    /// Clears the animation flags, restarts the spawn timer from 0 and returns to THINK. THINK
    /// resumes the agent when it chooses MOVE.
    /// </summary>
    public void ResetSummon()
    {
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].SetBool("Spawning", false);
            animators[i].SetBool("Attacking", false);
        }
        summon = false;
        curSpawnWaiteTime = 0;
        unitState = UnitState.THINK;
    }

    void BHDie()
    {
        // The death effect appears two units above the pivot.
        Vector3 effectPos = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
        Instantiate(dieEffect, effectPos, transform.rotation);

        // Only enemy deaths pay out. UpdateCoin truncates DropGold to an int before adding it.
        if (camp == Camp.ENEMY)
        {
            Singleton<GameManager>.Instance.UpdateCoin(DropGold);
            Debug.Log(DropGold);
        }
        else if (camp == Camp.OWN)
        {
        }

        // Removing the unit from BattleManager before Destroy keeps it out of the lists that
        // GetEnemies returns.
        Singleton<BattleManager>.Instance.RemoveUnit(this);

        Destroy(this.gameObject);
    }
    #endregion
    /// <summary>
    /// 寻找存在的攻击目标
    /// </summary>
    void FindClosestBuilding()
    {
        // targetBuilding is not cleared before the scan. If no tagged object is found, the
        // previous value stays.
        buildings = GameObject.FindGameObjectsWithTag(attackBuildingTag);
        float _closestDis = Mathf.Infinity;

        for (int i = 0; i < buildings.Length; i++)
        {
            if (buildings[i] != null && Vector3.Distance(this.transform.position, buildings[i].transform.position) < _closestDis)
            {
                _closestDis = Vector3.Distance(this.transform.position, buildings[i].transform.position);
                targetBuilding = buildings[i];
            }
        }
        if (targetBuilding != null)
            Debug.Log("targetBuilding 's name : " + targetBuilding.gameObject.name);
    }

    void FindClosestTarget()
    {
        // Considers only enemies whose Type is in targetType. For example, a ground short-range
        // unit passes over an air enemy at distance 3 and picks a ground enemy at distance 5. As
        // with buildings, if no enemy qualifies, the old targetUnit is kept.
        GetEnemies();

        float _closestDis = Mathf.Infinity;

        for (var i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] != null && Vector3.Distance(this.transform.position, enemies[i].transform.position) < _closestDis && targetType.Contains(enemies[i].unitBase.Type))
            {
                _closestDis = Vector3.Distance(this.transform.position, enemies[i].transform.position);
                targetUnit = enemies[i];
            }
        }
        if (targetUnit != null)
            Debug.Log("targetBuilding 's name : " + targetUnit.gameObject.name);

    }

    //完成攻击
    /*
     *在动画状态机中调用，动作接近结束的时候调用。详细看状态机 
     */
    public void AttackTarget()
    {
        if (null != targetUnit)
        {
            Debug.Log("攻击，攻击 ： ");
            // Health loses the full float damage, and only the displayed number is floored. For
            // example, 12.7 shows as -12 but subtracts 12.7.
            float cur_Attack = CaculateDamage(targetUnit);
            targetUnit.CurHp -= cur_Attack;

            hudText.NewText("-" + Mathf.Floor(cur_Attack).ToString(), targetUnit.transform,
              this.hudColor, 30, 20, -1f, 2.2f, hudGuidance);
        }
    }

    public void AttackTargetAOE()
    {
        if (null == targetUnit)
        {
            return;
        }

        // The main target takes full damage.
        float cur_Attack = CaculateDamage(targetUnit);
        targetUnit.CurHp -= cur_Attack;
        hudText.NewText("-" + Mathf.Floor(cur_Attack).ToString(), targetUnit.transform,
              this.hudColor, 30, 20, -1f, 2.2f, hudGuidance);

        GetEnemies();//获取敌方单元
        Unit item;
        float aoeRadius = unitBase.AoeRadius;
        float num = 0;
        for (var i = 0; i < enemies.Count; i++)
        {
            // Splash distance is measured from the main target, not from the attacker. Each other
            // eligible enemy within AoeRadius takes 60% of its own separately computed damage. For
            // example, 50 computed damage deals 30.
            if (enemies[i] != targetUnit && enemies[i] != null && Vector3.Distance(targetUnit.transform.position, enemies[i].transform.position) < aoeRadius)
            {
                item = enemies[i];

                if (item != null && targetType.Contains(item.unitBase.Type))
                {
                    cur_Attack = CaculateDamage(item);
                    item.CurHp -= cur_Attack * 0.6f;

                    hudText.NewText("-" + Mathf.Floor(cur_Attack * 0.6f).ToString(), item.transform,
                      this.hudColor, 30, 20, -1f, 2.2f, hudGuidance);

                    num++;
                    Debug.LogError("attackCount : " + num);
                }
            }
        }
    }

    /// <summary>
    /// 根据8种兵种属性进行克制
    /// 计算伤害
    /// </summary>
    /// <returns></returns>
    float CaculateDamage(Unit target)
    {
        //最终攻击力
        float damage = 0;
        //额外百分比
        float addRate = 0;
        // Both flags are cleared here because the same fields are reused for every target.
        restraint = false;
        restrained = false;

        // Each nonzero tag of this unit is checked against both of the target's tags, and if any
        // match, 0.3 is added. The reverse check subtracts 0.3, so a mutual counter cancels out.
        if (unitBase.Tag1 > 0)
        {
            if (Singleton<GameManager>.Instance.RestrainDic[unitBase.Tag1].Contains(target.unitBase.Tag1)
                || Singleton<GameManager>.Instance.RestrainDic[unitBase.Tag1].Contains(target.unitBase.Tag2))
            {
                restraint = true;
            }
        }

        if (unitBase.Tag2 > 0)
        {
            if (Singleton<GameManager>.Instance.RestrainDic[unitBase.Tag2].Contains(target.unitBase.Tag1)
                || Singleton<GameManager>.Instance.RestrainDic[unitBase.Tag2].Contains(target.unitBase.Tag2))
            {
                restraint = true;
            }
        }

        if (target.unitBase.Tag1 > 0)
        {
            if (Singleton<GameManager>.Instance.RestrainDic[target.unitBase.Tag1].Contains(unitBase.Tag1)
                || Singleton<GameManager>.Instance.RestrainDic[target.unitBase.Tag1].Contains(unitBase.Tag2))
            {
                restrained = true;
            }
        }

        if (target.unitBase.Tag2 > 0)
        {
            if (Singleton<GameManager>.Instance.RestrainDic[target.unitBase.Tag2].Contains(unitBase.Tag1)
                || Singleton<GameManager>.Instance.RestrainDic[target.unitBase.Tag2].Contains(unitBase.Tag2))
            {
                restrained = true;
            }
        }

        if (restraint)
        {
            addRate += 0.3f;
        }
        if (restrained)
        {
            addRate -= 0.3f;
        }

        //血量
        if ((this.CurHp / this.MaxHp) > (target.CurHp / target.MaxHp))
        {
            addRate += 0.1f;
        }

        if ((this.CurHp / this.MaxHp) < (target.CurHp / target.MaxHp))
        {
            addRate -= 0.05f;
        }

        //当前攻击力
        damage = (1 + addRate) * Attack;
        Debug.Log("名字：" + unitBase.Name + "   Rate :  " + addRate + " Lv :  " + Level + " 目标 " + target.unitBase.Name + " targetLv : " + target.Level);
        return damage;
    }

    /// <summary>
    /// A camp other than OWN or ENEMY leaves enemies as it was, which may be null.
    /// </summary>
    void GetEnemies()
    {
        // OWN units fight BattleManager's EnemyUnitList, and ENEMY units fight MyUnitList.
        if (camp == Camp.OWN)
        {
            enemies = Singleton<BattleManager>.Instance.EnemyUnitList;
        }
        else if (camp == Camp.ENEMY)
        {
            enemies = Singleton<BattleManager>.Instance.MyUnitList;
        }
    }
}
