/// <summary>
/// 章节类型
/// Story levels have ids below 1000, trial levels 1000 and above.
/// </summary>
public enum ChapterType
{
    Normal,   //剧情
    Trial,    //试炼
}
