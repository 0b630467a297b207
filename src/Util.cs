using UnityEngine;

/// <summary>
/// 工具类
/// </summary>
public class Util
{
    /// <summary>
    /// True on the first call of each day; the day is kept in PlayerPrefs as yyyymmdd.
    /// </summary>
    public static bool IsTodayFirstEnterGame()
    {
        System.DateTime now = System.DateTime.Now;
        int today = now.Year * 10000 + now.Month * 100 + now.Day;
        if (PlayerPrefs.GetInt("TODAY_FIRST_ENTER_GAME", 0) == today)
        {
            return false;
        }
        PlayerPrefs.SetInt("TODAY_FIRST_ENTER_GAME", today);
        return true;
    }

    /// <summary>
    /// 打开应用商店页面
    /// </summary>
    public static void OpenOnMarket(string appID)
    {
        Application.OpenURL("itms-apps://itunes.apple.com/app/id" + appID);
    }

    /// <summary>
    /// 加群: opens the url of the QUN entry in UIManager.adsDataArray.
    /// </summary>
    public static void JionQQ()
    {
        foreach (AdsPanelData data in Singleton<UIManager>.Instance.adsDataArray)
        {
            if (data.tipType == ETipType.QUN)
            {
                Application.OpenURL(data.url);
                return;
            }
        }
    }
}
