/// <summary>
/// 音效名称
/// The member name is the clip's file name under Resources/Sound.
/// </summary>
public enum AudioName
{
    UI_BUTTON,        //按钮
    ERROR_TIP,        //错误提示
    BGM_NORMAL,       //主界面音乐
    BGM_NORMAL_1,     //战斗音乐1
    BGM_NORMAL_2,     //战斗音乐2
    BGM_NORMAL_3,     //战斗音乐3
    BGM_BOSS,         //Boss战音乐
    BATTLE_WIN,       //胜利
    BATTLE_LOSE,      //失败
}
