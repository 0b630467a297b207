/// <summary>
/// SGEventManager事件类型
/// The value indexes SGEventManager's delegate array, which holds three.
/// </summary>
public enum EventEnum
{
    COIN_CHANGE,      //金币变化 args[0]:当前金币
    BATTLE_RESULT,    //战斗结果 args[0]:是否胜利
}
