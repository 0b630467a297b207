/*
 * Spawns extra units while the Animator's "Spawning" flag is on. Start defers Init by one second;
 * Init copies the summon id, count and wait time from Unit and derives the summon level. Once the
 * loop passes time, SummonUnit creates spawnCount units at the summoner's position through
 * BattleManager for the summoner's camp, then calls ResetSummon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Summon : MonoBehaviour {
    public float time;  //x秒后出现
    public Transform[] spawnPoint;
    public GameObject spawnEffect;   //召唤特效

    private Animator animator;
    private Unit unit;
    private bool init;

    private bool isSpawnIng;

    private int spawnId;   //出生id
    private int spawnLevel;
    private int spawnCount;
    private float spawnWaitTime;
    private float curWaitTime;

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        unit = GetComponent<Unit>();
        Invoke("Init",1f);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init() {
        spawnId = unit.SpawnUnitId;
        // Summoned units are 10 levels below the summoner, with a minimum of 1: level 15 gives 5,
        // level 8 gives 1.
        spawnLevel = unit.Level - 10 ;  //可根据等级调整逻辑
        if (spawnLevel < 1) {
            spawnLevel = 1;
        }
        spawnCount = unit.SpawnCount;
        spawnWaitTime = unit.SpawnWaitTime;
        curWaitTime = 0;
    }

    // Update is called once per frame
    void Update () {
        if (!animator.GetBool("Spawning")) {
            return;
        }

        if (animator.GetBool("Spawning")) {
            // isSpawnIng stays true until SummonUnit ends, so a single pass of the animation
            // starts only one batch.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 >= time && !isSpawnIng) {
                isSpawnIng = true;
                StartCoroutine(SummonUnit());
            }
        }
    }

    IEnumerator SummonUnit() {
        for (int j = 0; j < spawnCount; j++) {
            // The waits grow with j, so with three units they appear at 0, 0.3 and 0.9 seconds.
            yield return new WaitForSeconds(j * 0.3f);
            Instantiate(spawnEffect, unit.transform.position, transform.rotation);
            if (unit.camp == Camp.ENEMY) {
                Singleton<BattleManager>.Instance.AddEnemy(spawnId, spawnLevel, unit.transform.position);
            }else if (unit.camp == Camp.OWN) {
                Singleton<BattleManager>.Instance.AddUnit(spawnId, spawnLevel, unit.transform.position);
            }
        }
        // The flag is cleared only 1.2 seconds after the last unit, which keeps a still-running
        // "Spawning" state from starting a new batch at once.
        yield return new WaitForSeconds(1.2f);
        unit.ResetSummon();
        isSpawnIng = false;
    }
}
