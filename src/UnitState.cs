/// <summary>
/// 单位状态
/// </summary>
public enum UnitState
{
    THINK,    //思考
    MOVE,     //移动
    SUMMON,   //召唤
    ATTACK,   //攻击
    DIE,      //死亡
}
