/*
 * Half a second after start, sets up two units from inspector values as the own and enemy sides,
 * initialises both in test mode and gives unit2 unit1 as its target.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleTest : MonoBehaviour
{

    public Unit unit1;
    public int id1;
    public int level1;

    public Unit unit2;
    public int id2;
    public int level2;

    // Use this for initialization
    void Start()
    {
        // The string must match the method name exactly for Invoke to find it.
        Invoke("Init",0.5f);
    }

    public void Init()
    {
        unit1.UnitId = id1;
        unit1.Level = level1;
        unit1.attackTag = ConstVar.OWN_ATTACK_TAG;
        unit1.attackBuildingTag = ConstVar.OWN_ATTACK_BUILDING_TAG;
        unit1.gameObject.tag = "test";
        unit1.camp = Camp.OWN;
        unit1.testModel = true;
        unit1.Init();

        unit2.UnitId = id2;
        unit2.Level = level2;
        unit2.attackTag = ConstVar.ENEMY_ATTACK_TAG;
        unit2.attackBuildingTag = ConstVar.ENEMY_ATTACK_BUILDING_TAG;
        // unit2's tag is "Enemy", the same string as unit1's attackTag.
        unit2.gameObject.tag = ConstVar.OWN_ATTACK_TAG;
        unit2.camp = Camp.ENEMY;
        unit2.testModel = true;
        unit2.Init();

        unit2.TargetUnit = unit1;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
