/// <summary>
/// 推广条目类型
/// </summary>
public enum ETipType
{
    OPEN_URL,     //打开链接
    QUN,          //加群
    APP_STORE,    //应用商店
}
