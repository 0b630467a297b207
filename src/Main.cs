/*
 * Holds app-wide state that survives scene loads: the type of the running game, the store channel,
 * a launch count and a catalogue of two game entries. Start increases the launch count kept in
 * PlayerPrefs and rebuilds the catalogue, and later lookups search that list by game type.
 * OpenGameOnMarket picks the store link that matches channelType and opens it. Both channelType
 * and gameType must therefore be set before store links can work.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//渠道类型
public enum EChannelType
{
    /// <summary>
    /// None is -1 so that the real channels count up from 0; while the channel is None,
    /// OpenGameOnMarket opens no link.
    /// </summary>
    None = -1,
    GooglePlay,
    TapTap,
    CoolApk,      //酷安
    HYKB,         //好游快爆
}
//游戏类型
public enum EGameType
{
    None,
    WarOfHill,
    ToiletSuccess,
}

public class Main : Singleton<Main>
{
    public SelviLinGameData curGameData;                     //进入的游戏数据
    public List<SelviLinGameData> selvilinGameDataList = new List<SelviLinGameData>();

    /// <summary>
    /// Awake applies this value through Application.targetFrameRate.
    /// </summary>
    const int m_targetFrameRate = 30;                    //FPS

    //---------------------------------
    private int enterGameNumber = 0;
    public EGameType gameType = EGameType.None;
    public EChannelType channelType = EChannelType.None;

    public int EnterGameNumber
    {
        get { return enterGameNumber; }
    }

    //---------------------------------
    void Awake()
    {
        Application.targetFrameRate = m_targetFrameRate;
        // Keeps this object, and with it the catalogue and the launch count, alive when a new
        // scene loads.
        DontDestroyOnLoad(gameObject); //场景加载此物体不销毁
    }

    //--------------------------------------------------------------------
	void Start ()
    {
        // The screen stays awake for the whole session, until OnApplicationQuit gives control
        // back.
        Screen.sleepTimeout = SleepTimeout.NeverSleep; //一直开启屏幕
        SetEnterGameNumber();
        InitHKGameData();
	}
    //--------------------------------------------------------------------
    void OnApplicationQuit()
    {
        // Gives screen sleep back to the device setting.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    //--------------------------------------------------------------------
    public void SetCurGameType(EGameType _gameType)
    {
        gameType = _gameType;
    }

    //--------------------------------------------------------------------
    private void SetEnterGameNumber()
    {
        // The count defaults to 0 when the key is missing, so the first launch stores 1 and each
        // later start adds one.
        enterGameNumber = PlayerPrefs.GetInt("EnterGameNumber_u", 0);
        enterGameNumber++;
        PlayerPrefs.SetInt("EnterGameNumber_u", enterGameNumber);
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// 注册游戏数据 =================
    /// </summary>
    private void InitHKGameData()
    {
        // The list is cleared first so that running this again does not add the two entries a
        // second time.
        selvilinGameDataList.Clear();

        SelviLinGameData warOfHillData = new SelviLinGameData();
        warOfHillData.gameType = EGameType.WarOfHill;
        warOfHillData.name = "孤山远征";
        warOfHillData.introduce = "低多边形对战游戏,孤山远征,征讨恶龙！";
        warOfHillData.appleId = "APPLE_APP_ID_WAR_OF_HILL";
        warOfHillData.androidUrl = "https://play.google.com/store/apps/details?id=com.selvilin.safari";

        warOfHillData.android_TAP_URL = "https://www.taptap.com/app/63799";
        warOfHillData.android_COOL_URL = "https://www.coolapk.com/game/com.selvilin.safari";
        warOfHillData.android_3839_URL = "https://www.3839.com/a/99476.htm";

        // Icon sprite name looked up by SelviLinGameItem through UIManager.
        warOfHillData.iconName = "孤山远征";
        warOfHillData.imagePath = string.Empty;

        selvilinGameDataList.Add(warOfHillData);

        SelviLinGameData toiletSuccessData = new SelviLinGameData();
        toiletSuccessData.gameType = EGameType.ToiletSuccess;
        toiletSuccessData.name = "小贱出宫";
        toiletSuccessData.introduce = "魔性小贱要出宫";
        toiletSuccessData.appleId = "APPLE_APP_ID_TOILET_SUCCESS";
        toiletSuccessData.androidUrl = "https://play.google.com/store/apps/details?id=com.selvilin.toilet.success";

        toiletSuccessData.android_TAP_URL = "https://www.taptap.com/app/120318";
        toiletSuccessData.android_COOL_URL = "https://www.coolapk.com/game/com.selvilin.toilet.success";
        toiletSuccessData.android_3839_URL = "https://www.3839.com/a/98761.htm";

        toiletSuccessData.iconName = "小贱出宫";
        toiletSuccessData.imagePath = string.Empty;

        selvilinGameDataList.Add(toiletSuccessData);
    }

    public SelviLinGameData GetRandomSelviLinGameData()
    {
        SelviLinGameData _data = null;
        // The int overload of Range excludes Count, so with the two entries number is 0 or 1.
        int number = UnityEngine.Random.Range(0, selvilinGameDataList.Count);
        _data = selvilinGameDataList[number];
        // When the pick is the running game, the entry is fetched again through
        // GetCurSelviLinGameData, which also stores it in curGameData.
        if (_data.gameType == gameType)
            _data = GetCurSelviLinGameData();
        return _data;
    }
    public SelviLinGameData GetSelviLinGameData(EGameType _gameType)
    {
        SelviLinGameData _data = null;
        // A linear search that returns the first entry with a matching type, or null when none
        // matches, as happens for EGameType.None.
        for (int i = 0; i < selvilinGameDataList.Count; ++i)
        {
            if (selvilinGameDataList[i].gameType == _gameType)
            {
                _data = selvilinGameDataList[i];
                break;
            }
        }
        return _data;
    }

    public SelviLinGameData GetCurSelviLinGameData()
    {
        // Each call also refreshes curGameData as a side effect.
        curGameData = GetSelviLinGameData(gameType);
        return curGameData;
    }
    public void OpenCurGameOnMarket()
    {
        OpenGameOnMarket(GetCurSelviLinGameData());
    }
    public void OpenGameOnMarket(SelviLinGameData data)
    {
        if (data == null)
        {
            Debug.LogError("data is null");
            return;
        }   
        // These are separate if statements, but channelType holds only one value, so at most one
        // URL is opened.
        if (channelType == EChannelType.GooglePlay)
        {
            Application.OpenURL(data.androidUrl);
        }
        if (channelType == EChannelType.TapTap)
        {
            Application.OpenURL(data.android_TAP_URL);
        }
        if (channelType == EChannelType.CoolApk)
        {
            Application.OpenURL(data.android_COOL_URL);
        }
        if (channelType == EChannelType.HYKB)
        {
            Application.OpenURL(data.android_3839_URL);
        }
    }
}
