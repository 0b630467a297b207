/*
 * Runs one battle scene. Start places the camera, then Init loads the level row, positions both
 * spawn points, fills per-slot spawn timers for three own team slots and picks music, and ReLoad
 * instantiates hidden copies of every model the battle may spawn. While the state is Running,
 * Update ticks one enemy countdown and the current own slot countdown; each spawn goes through
 * AddEnemy or AddUnit, which add the unit to the camp list and the all-units list, and RemoveUnit
 * takes it out again. TriggerResult ends the battle, may show an interstitial, records progress
 * and raises the result event one second later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Update spawns only in Running; Init sets Ready, SetBattleStart sets Running and TriggerResult
/// sets Finish.
/// </summary>
public enum BattleState {
    Ready,
    Running,
    Finish,
}

public partial class BattleManager : Singleton<BattleManager> {
    private bool battleResult; 
    private BattleState battleState;
    private Transform cameraTsf;
    private Vector3 cameraPos;   //相机位置
    private Vector3 cameraRot;   //相机角度

    private GameObject enemySpawnPoint;   //敌军出生点
    private GameObject mySpawnPoint;      //我方出生点

    public static int levelId;   //关卡id
    private LevelDesign levelDesign;
    private List<Unit> allUnitList;   //当前战斗所有兵
    private List<Unit> enemyUnitList;   //敌军
    private List<Unit> myUnitList;    //我的兵

    /// <summary>
    /// The next enemy's id and level are chosen in pairs; a zero in either makes SpawnEnemy start
    /// over with Enemy1.
    /// </summary>
    private int nextSpawnEnemyID;
    private int nextSpwanEnemyLevel;  //与id一一对应

    /// <summary>
    /// Keyed by slot 1 to 3, this holds each slot unit's full BuildTime; SpawnOwn copies it back
    /// into the countdown after every spawn.
    /// </summary>
    private Dictionary<int, float> ownSpawnWaitTimeDic;   //士兵生成最大等待时间
    /// <summary>
    /// Per-slot countdowns in seconds, decreased by Time.deltaTime; GetCurSpawnRate divides them by
    /// the full times.
    /// </summary>
    private Dictionary<int, float> ownCurSpawnWaitTimeDic;  //士兵生成当前等待时间
    
    private float curSpawnRate;  //士兵生成进度条
    /// <summary>
    /// The dictionaries only hold keys 1 to 3, so SpawnOwn does nothing and GetCurSpawnRate cannot
    /// look up a slot until this is set to one of those keys.
    /// </summary>
    private int ownCurSpawnIndex = 0;    //我所处阵亡士兵卡槽位置

    /// <summary>
    /// The enemy countdown is reset to the BuildTime of whichever enemy is picked next.
    /// </summary>
    private float enemySpawnWaitTime;
    private float enemyCurSpawnWaitTime;

    public BattleState BattleState {
        get { return battleState; }
        set { battleState = value; }
    }
    public List<Unit> EnemyUnitList {
        get { return enemyUnitList; }
    }
    public List<Unit> MyUnitList {
        get { return myUnitList; }
    }
    public int OwnCurSpawnIndex {
        get {
            return ownCurSpawnIndex;
        }

        set {
            ownCurSpawnIndex = value;
        }
    }
    public Dictionary<int, float> OwnSpawnWaitTimeDic {
        get {
            return ownSpawnWaitTimeDic;
        }
    }
    public Dictionary<int, float> OwnCurSpawnWaitTimeDic {
        get {
            return ownCurSpawnWaitTimeDic;
        }
    }

    /// <summary>
    /// The collections are created here so Init can Clear and refill them on every battle.
    /// </summary>
    public BattleManager() {
        cameraPos = new Vector3(0, 50, -30);
        cameraRot = new Vector3(63, 0, 0);
        allUnitList = new List<Unit>();
        enemyUnitList = new List<Unit>();
        myUnitList = new List<Unit>();
        ownSpawnWaitTimeDic = new Dictionary<int, float>();
        ownCurSpawnWaitTimeDic = new Dictionary<int, float>();
    }


    private void LoadAds() {
    }

    /// <summary>
    /// levelId has to come from GameManager before levelDesign is fetched, because the lookup and
    /// the music choice both use it.
    /// </summary>
    public void Init() {
        LoadAds();

        BattleState = BattleState.Ready;
        levelId = Singleton<GameManager>.Instance.CurLevel;
        Singleton<UmSDK>.Instance.StartLevel(levelId.ToString());
        //表格获取当前关卡信息
        levelDesign = Singleton<DBManager>.Instance.GetLevelDesign(levelId);

        enemySpawnPoint = GameObject.Find("enemySpawnPoint");
        enemySpawnPoint.transform.position = new Vector3(0, 0, 30);
        enemySpawnPoint.transform.rotation = Quaternion.Euler(new Vector3(0, -180, 0));
        enemySpawnPoint.transform.localScale = new Vector3(5, 0.1f, 5);

        mySpawnPoint = GameObject.Find("mySpawnPoint");
        mySpawnPoint.transform.position = new Vector3(0, 0, -30);
        mySpawnPoint.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
        mySpawnPoint.transform.localScale = new Vector3(5, 0.1f, 5);

        Instantiate(Resources.Load("GUI/BattleCanvas"));

        //士兵生成最小等待时间
        ownSpawnWaitTimeDic.Clear();
        ownCurSpawnWaitTimeDic.Clear();
        // Both dictionaries start at the full BuildTime, so each slot's first unit waits one full
        // build time.
        for (int i = 0; i < 3; i++) {
            int key = i + 1;   //卡槽从1开始计数
            //生成士兵id
            int ownTeamPosId = Singleton<GameManager>.Instance.GetOwnTeamPosId(key);
            //士兵等级
            int level = Singleton<GameManager>.Instance.UnitLevelDic[ownTeamPosId];
            UnitBase ownUB = Singleton<DBManager>.Instance.GetUnitBaseById(ownTeamPosId);

            ownSpawnWaitTimeDic.Add(key, ownUB.BuildTime);
            ownCurSpawnWaitTimeDic.Add(key, ownUB.BuildTime);
        }

        Singleton<SoundManager>.Instance.ClearAllAudioClip();
        // Music cycles every five levels: level 10 gives remainder 0 and the boss track, level 7
        // gives 2 and BGM_NORMAL_2, level 4 falls to BGM_NORMAL.
        if (levelId % 5 == 0) {
            Singleton<SoundManager>.Instance.PlayMusic(AudioName.BGM_BOSS.ToString(), true, 0.5f);
        } else if (levelId % 5 == 1) {
            Singleton<SoundManager>.Instance.PlayMusic(AudioName.BGM_NORMAL_1.ToString(), true, 0.5f);
        } else if (levelId % 5 == 2) {
            Singleton<SoundManager>.Instance.PlayMusic(AudioName.BGM_NORMAL_2.ToString(), true, 0.5f);
        }else if(levelId % 5 == 3) {
            Singleton<SoundManager>.Instance.PlayMusic(AudioName.BGM_NORMAL_3.ToString(), true, 0.5f);
        }else {
            Singleton<SoundManager>.Instance.PlayMusic(AudioName.BGM_NORMAL.ToString(), true, 0.5f);
        }
    }

    /// <summary>
    /// Awake sets the shared instance before any Start runs, so other components can reach this
    /// manager during their own Start.
    /// </summary>
    void Awake() {
        Instance = this;
    }
    
    // Use this for initialization
    void Start () {
        //初始化相机位置
        InitCamera();

        // Init must run before ReLoad, which reads levelDesign for the enemy ids.
        Init();

        ReLoad();

        Singleton<GameManager>.Instance.LoadingPanel(false, null);
    }

    /// <summary>
    /// Builds one inactive copy per own slot unit and per level enemy, plus their summoned units,
    /// so every model the battle can spawn is loaded during Start; the copies are not kept in any
    /// list.
    /// </summary>
    private void ReLoad() {
        //重加载
        for (int i = 0; i < 3; i++) {
            int key = i + 1;   //卡槽从1开始计数
            //生成士兵id
            int ownTeamPosId = Singleton<GameManager>.Instance.GetOwnTeamPosId(key);
            //用来生成初始化时的士兵模型
            UnitBase posUB = Singleton<DBManager>.Instance.GetUnitBaseById(ownTeamPosId);
            ReLoadUnit(posUB);
        }
        //用来生成初始化时的士兵模型
        UnitBase unitBase1 = Singleton<DBManager>.Instance.GetUnitBaseById(levelDesign.Enemy1);
        UnitBase unitBase2 = Singleton<DBManager>.Instance.GetUnitBaseById(levelDesign.Enemy2);
        UnitBase unitBase3 = Singleton<DBManager>.Instance.GetUnitBaseById(levelDesign.Enemy3);

        ReLoadUnit(unitBase1);
        ReLoadUnit(unitBase2);
        ReLoadUnit(unitBase3);
    }

    private void ReLoadUnit(UnitBase ub) {
        if (ub == null) {
            return;
        }
        //重加载士兵模型
        GameObject gameObj = Resources.Load("Characters/" + ub.Model) as GameObject;
        GameObject allUnit = Instantiate(gameObj);
        // The copy is untagged and inactive, so it carries none of the camp tags that AddUnit and
        // AddEnemy assign and runs no behaviour.
        allUnit.tag = "Untagged";
        allUnit.SetActive(false);
        //可召唤兵种

        if (ub.spawnUnitId > 0 && ub.SpawnCount > 0) {
            UnitBase summonUb = Singleton<DBManager>.Instance.GetUnitBaseById(ub.SpawnUnitId);
            ReLoadUnit(summonUb);   //生成可召唤兵种
        }
    }

    // Update is called once per frame
    void Update () {
        // Both spawners stop outside Running: before SetBattleStart and after TriggerResult.
        if (BattleState == BattleState.Running) {
            SpawnEnemy();
            SpawnOwn();
        }
    }

    void InitCamera() {
        cameraTsf = Camera.main.transform;
        cameraTsf.position = cameraPos;
        cameraTsf.rotation = Quaternion.Euler(cameraRot);
    }

    /// <summary>
    /// 战斗开始
    /// </summary>
    public void SetBattleStart() {
        BattleState = BattleState.Running;
    }

    /// <summary>
    /// 战斗结束
    /// </summary>
    public void SetBattleEnd() {
        BattleState = BattleState.Finish;
    }

    /// <summary>
    /// 暂停战斗
    /// </summary>
    public void BattlePause() {
        // With timeScale at 0, Time.deltaTime is 0, so the spawn countdowns freeze as well.
        Time.timeScale = 0;
    }

    /// <summary>
    /// 恢复战斗
    /// </summary>
    public void BattleResume() {
        Time.timeScale = 1;
    }

    /// <summary>
    /// 战斗结果返回
    /// </summary>
    /// <param name="unitCamp"></param>
    public void TriggerResult(Camp unitCamp) {
        // Finishing first stops Update from spawning any more units while the result is shown.
        SetBattleEnd();

        //插屏
        if (levelId > 3) {
            int showNum = PlayerPrefs.GetInt("admob", 0);
            switch (showNum) {
                case 1:
                    Singleton<GadSDK>.Instance.ShowInterstitialAD();
                    Debug.Log(" 显示插屏广告 ");
                    PlayerPrefs.SetInt("admob", 2);
                    break;
                case 2:
                    Singleton<GadSDK>.Instance.ShowInterstitialAD();
                    Debug.Log(" 显示插屏广告 ");
                    PlayerPrefs.SetInt("admob", 0);
                    break;
                default:
                    Singleton<GadSDK>.Instance.ShowInterstitialAD();
                    PlayerPrefs.SetInt("admob", 1);
                    break;
            }
        }

        
        bool result = false;
        Singleton<SoundManager>.Instance.ClearAllAudioClip();
        // On a win, levels below 1000 raise the main high level only upward, and levels of 1000 or
        // more count as chapter trials tracked per ChapterId. A camp other than OWN or ENEMY
        // leaves the result false and plays no music.
        if (unitCamp == Camp.OWN) {
            result = true;
            if (levelId < 1000) {
                if (Singleton<GameManager>.Instance.HightLevel < levelId) {
                    Singleton<GameManager>.Instance.HightLevel = levelId;
                }
                Singleton<UmSDK>.Instance.FinishLevel(levelId.ToString());
            } else {
                if (Singleton<GameManager>.Instance.ChapterTrialHightLevel(levelDesign.ChapterId) < levelId) {
                    Singleton<GameManager>.Instance.SetChapterTrialHightLevel(levelDesign.ChapterId, levelId);
                }
            }
            Singleton<SoundManager>.Instance.PlayMusic(AudioName.BATTLE_WIN.ToString(), false, 1f);
        } else if (unitCamp == Camp.ENEMY) {
            result = false;
            if (levelId < 1000) {
                Singleton<UmSDK>.Instance.FailLevel(levelId.ToString());
            }
            Singleton<SoundManager>.Instance.PlayMusic(AudioName.BATTLE_LOSE.ToString(), false, 1f);
        }
        this.battleResult = result;
        // The result event is raised by name one second later through TriggerBattleResult, which
        // reads the stored battleResult.
        Invoke("TriggerBattleResult", 1f);
    }

    void TriggerBattleResult() {
        Singleton<SGEventManager>.Instance.TriggerEvent(EventEnum.BATTLE_RESULT, battleResult);
    }

    /// <summary>
    /// 生成敌人
    /// </summary>
    private void SpawnEnemy() {
        // The first call picks Enemy1 and waits its BuildTime before the first enemy appears.
        if (nextSpawnEnemyID == 0 || nextSpwanEnemyLevel == 0) {
            nextSpawnEnemyID = levelDesign.Enemy1;
            nextSpwanEnemyLevel = levelDesign.Enemy1Level;
            enemyCurSpawnWaitTime = Singleton<DBManager>.Instance.GetUnitBaseById(levelDesign.Enemy1).BuildTime;
        }
        // The 0.1 threshold spawns slightly early and avoids waiting for the countdown to reach
        // exactly zero.
        if (enemyCurSpawnWaitTime < 0.1f) {
            this.AddEnemy(nextSpawnEnemyID, nextSpwanEnemyLevel);
            // Range with int bounds excludes 10: 0 to 2 pick Enemy1 (30%), 3 to 5 Enemy2 (30%), 6
            // to 9 Enemy3 (40%). The wait set here is the next enemy's own BuildTime.
            int n = UnityEngine.Random.Range(0, 10);
            if (n<3) {
                nextSpawnEnemyID = levelDesign.Enemy1;
                nextSpwanEnemyLevel = levelDesign.Enemy1Level;
                enemyCurSpawnWaitTime = Singleton<DBManager>.Instance.GetUnitBaseById(levelDesign.Enemy1).BuildTime;
            }else if (n < 6 && n >= 3) {
                nextSpawnEnemyID = levelDesign.Enemy2;
                nextSpwanEnemyLevel = levelDesign.Enemy2Level;
                enemyCurSpawnWaitTime = Singleton<DBManager>.Instance.GetUnitBaseById(levelDesign.Enemy2).BuildTime;
            }else {
                nextSpawnEnemyID = levelDesign.Enemy3;
                nextSpwanEnemyLevel = levelDesign.Enemy3Level;
                enemyCurSpawnWaitTime = Singleton<DBManager>.Instance.GetUnitBaseById(levelDesign.Enemy3).BuildTime;
            }
        } else {
            enemyCurSpawnWaitTime = enemyCurSpawnWaitTime - Time.deltaTime;
        }
    }

    /// <summary>
    /// 生成我方兵
    /// </summary>
    private void SpawnOwn() {
        // Returns when the current slot has no timer, such as index 0.
        if (!ownCurSpawnWaitTimeDic.ContainsKey(OwnCurSpawnIndex)
            || !ownCurSpawnWaitTimeDic.ContainsKey(OwnCurSpawnIndex)) {
            return;
        }
        if (ownCurSpawnWaitTimeDic[OwnCurSpawnIndex] < 0.1f) {
            //生成士兵id
            int ownTeamPosId = Singleton<GameManager>.Instance.OwnTeamDic[OwnCurSpawnIndex];
            //士兵等级
            int level = Singleton<GameManager>.Instance.UnitLevelDic[ownTeamPosId];
            AddUnit(ownTeamPosId, level);
            // Restarting from the full time gives a regular cadence, e.g. a BuildTime of 5 spawns
            // roughly every 5 seconds.
            ownCurSpawnWaitTimeDic[OwnCurSpawnIndex] = ownSpawnWaitTimeDic[OwnCurSpawnIndex];
        } else {
            ownCurSpawnWaitTimeDic[OwnCurSpawnIndex] = ownCurSpawnWaitTimeDic[OwnCurSpawnIndex] - Time.deltaTime;
        }
    }

    /// <summary>
    /// A zero pos means "use the own spawn point", so a caller passing the exact origin also gets
    /// the spawn point. The unit is tagged with the tag enemies attack, and its attackTag is the
    /// tag enemies carry; every field must be set before unit.Init.
    /// </summary>
    public void AddUnit(int unitId, int level, Vector3 pos = new Vector3()) {
        UnitBase ub = Singleton<DBManager>.Instance.GetUnitBaseById(unitId);
        GameObject gameObj = Resources.Load("Characters/" +ub.Model) as GameObject;
        GameObject allUnit = null;
        if (new Vector3() == pos) {
            allUnit = Instantiate(gameObj, mySpawnPoint.transform.position, Quaternion.identity);
        } else {
            allUnit = Instantiate(gameObj, pos, Quaternion.identity);
        }
        Unit unit = allUnit.GetComponent<Unit>();
        unit.UnitId = unitId;
        unit.Level = level;
        unit.attackTag = ConstVar.OWN_ATTACK_TAG;
        unit.attackBuildingTag = ConstVar.OWN_ATTACK_BUILDING_TAG;
        unit.gameObject.tag = ConstVar.ENEMY_ATTACK_TAG;
        unit.camp = Camp.OWN;
        unit.Init();
        //加入到操作数组
        myUnitList.Add(unit);
        allUnitList.Add(unit);
    }

    /// <summary>
    /// 添加敌方兵种
    /// </summary>
    /// <param name="unitId"></param>
    /// <param name="level"></param>
    public void AddEnemy(int unitId, int level, Vector3 pos = new Vector3()) {
        UnitBase ub = Singleton<DBManager>.Instance.GetUnitBaseById(unitId);
        GameObject gameObj = Resources.Load("Characters/" + ub.Model) as GameObject;
        GameObject allUnit = null;
        if (new Vector3() == pos) {
            // Only a default spawn takes the enemy spawn point's rotation (-180 yaw); a given pos,
            // as from Summon, uses identity rotation.
            allUnit = Instantiate(gameObj, enemySpawnPoint.transform.position, enemySpawnPoint.transform.rotation);
        } else {
            allUnit = Instantiate(gameObj, pos, Quaternion.identity);
        }
        allUnit.SetActive(true); //激活
        Unit unit = allUnit.GetComponent<Unit>();
        unit.UnitId = unitId;
        unit.Level = level;
        // The tags are the mirror of AddUnit: enemies attack ENEMY_ATTACK_TAG, which own units
        // carry, and are tagged OWN_ATTACK_TAG.
        unit.attackTag = ConstVar.ENEMY_ATTACK_TAG;
        unit.attackBuildingTag = ConstVar.ENEMY_ATTACK_BUILDING_TAG;
        unit.gameObject.tag = ConstVar.OWN_ATTACK_TAG;
        unit.camp = Camp.ENEMY;
        unit.Init();

        //加入到操作数组
        enemyUnitList.Add(unit);
        allUnitList.Add(unit);
    }

    /// <summary>
    /// 移除单位
    /// </summary>
    /// <param name="unit"></param>
    public void RemoveUnit(Unit unit) {
        // A unit that is not in a list is skipped, so calling this twice for the same unit changes
        // nothing.
        if (allUnitList.Contains(unit)) {
            allUnitList.Remove(unit);
        }
        if (unit.camp == Camp.OWN && myUnitList.Contains(unit)) {
            myUnitList.Remove(unit);
        } else if (unit.camp == Camp.ENEMY && enemyUnitList.Contains(unit)){
            enemyUnitList.Remove(unit);
        }
    }

    /// <summary>
    /// 获取当前生成兵剩余时间百分比
    /// </summary>
    /// <returns></returns>
    public float GetCurSpawnRate() {
        // Remaining over full time: with a full time of 5 and 2 seconds left the rate is 0.4; it
        // is 1 right after a spawn and falls toward 0.
        curSpawnRate = ownCurSpawnWaitTimeDic[OwnCurSpawnIndex] / ownSpawnWaitTimeDic[OwnCurSpawnIndex];
        return curSpawnRate;
    }

    void OnApplicationPause(bool pauseStatus) {
    }
}
