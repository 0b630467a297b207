/// <summary>
/// 战斗阵营
/// </summary>
public enum Camp
{
    OWN,      //我方
    ENEMY,    //敌方
}
