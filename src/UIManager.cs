/*
 * Singleton that owns the root canvas and builds UI from Resources prefabs. On Start it sets the
 * scaler's reference resolution by screen orientation. GetPanel keeps one instance per prefab name
 * in panelDic, reusing a live panel or else loading, instantiating and registering a new one. It
 * then reparents the panel under the root canvas. Message boxes and game items get a fresh
 * instance on every call. It also holds the ad card data read by AdsPanel and loads game icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{
    public CanvasScaler canvasScaler;
    public Canvas rootCanvas;
    /// <summary>
    /// Keys are prefab names under UI/Panel; entries for destroyed panels stay until GetPanel
    /// replaces them.
    /// </summary>
    public Dictionary<string, BasePanelUI> panelDic = new Dictionary<string, BasePanelUI>();

    [HideInInspector]
    public AdsPanelData[] adsDataArray = new AdsPanelData[] {
        new AdsPanelData(ETipType.OPEN_URL, EGameType.WarOfHill, "AppleID" ,"https://games.example/app/10001", "GuShanYuanZheng"),
        new AdsPanelData(ETipType.QUN, EGameType.None, "null", "https://group.example/join?k=GROUP_KEY", "QQ"),
    };

    void Start()
    {
        // Width and height swap with orientation, and a square screen counts as landscape.
        if (Screen.height > Screen.width)
        {
            canvasScaler.referenceResolution = new Vector2(750, 1334);
        }
        else
        {
            canvasScaler.referenceResolution = new Vector2(1334, 750);
        }
    }

    /// <summary>
    /// 主动获取一次
    /// </summary>
    /// <returns></returns>
    public RectTransform GetRectTransform()
    {
        // BackgroundFitter uses this rect as the canvas size; when it is missing, this logs an
        // error and returns null.
        RectTransform rect = GetComponent<RectTransform>();

        if (null == rect)
        {
            Debug.LogError("GetManagerRecttransform is null");
        }
        return rect;
    }

    /// <summary>
    /// 获取一个新的确认信息
    /// </summary>
    /// <returns></returns>
    public MessageBoxUI GetMessageBoxUI()
    {
        GameObject messageBoxPrefab = Resources.Load("UI/Panel/MessageBoxUI") as GameObject;
        // Each call makes a new dialog that panelDic never tracks; it is destroyed when either of
        // its buttons closes it.
        MessageBoxUI messageBoxUI = GameObject.Instantiate(messageBoxPrefab).GetComponent<MessageBoxUI>();
        messageBoxUI.rootRect.SetParent(rootCanvas.transform);
        messageBoxUI.rootRect.localPosition = Vector3.zero;
        messageBoxUI.rootRect.localScale = Vector3.one;
        // A zero sizeDelta makes the rect span exactly its anchors, so the prefab's anchors decide
        // the final size.
        messageBoxUI.rootRect.sizeDelta = Vector3.zero;
        return messageBoxUI;
    }

    /// <summary>
    /// 获取一个新的游戏item
    /// </summary>
    /// <returns></returns>
    public SelviLinGameItem GetGameItem(Transform parentTsf)
    {
        SelviLinGameItem item = null;
        GameObject itemPrefab = Resources.Load("UI/Item/SelviLinGameItem") as GameObject;
        item = GameObject.Instantiate(itemPrefab).GetComponent<SelviLinGameItem>();
        item.transform.SetParent(parentTsf);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        return item;
    }

    public T GetPanel<T>(string prefabName)
    {
        BasePanelUI panelUI = null;

        // Unity's overloaded null check treats destroyed objects as null, so a panel destroyed by
        // OnClose is rebuilt rather than returned.
        if (panelDic.ContainsKey(prefabName) && null != panelDic[prefabName] && null != panelDic[prefabName].gameObject)
        {
            panelUI = panelDic[prefabName];
        }
        else
        {
            GameObject prefab = Resources.Load("UI/Panel/" + prefabName) as GameObject;
            panelUI = GameObject.Instantiate(prefab).GetComponent<BasePanelUI>();
            // If the key is already present, AddPanel first removes it and destroys the old panel
            // if it still exists.
            AddPanel(prefabName, panelUI);
        }

        panelUI.CurRectTransform.SetParent(rootCanvas.transform);
        panelUI.CurRectTransform.localPosition = Vector3.zero;
        panelUI.CurRectTransform.localScale = Vector3.one;
        panelUI.CurRectTransform.sizeDelta = Vector3.zero;
        T tPanelUI = default(T);
        // A panel that is not a T still gets created and registered, but the caller receives
        // default(T), which is null for class types.
        if (panelUI is T)
        {
            tPanelUI = (T)(object)panelUI;
        }
        return tPanelUI;
    }

    /// <summary>
    /// 添加面板
    /// </summary>
    /// <param name="panel"></param>
    public void AddPanel(string prefabName, BasePanelUI panel)
    {
        if (!panelDic.ContainsKey(prefabName))
        {
            panelDic.Add(prefabName, panel);
        }
        else
        {
            // The recursion ends after one step because RemovePanel has just deleted the key.
            RemovePanel(prefabName);
            AddPanel(prefabName, panel);
        }
    }

    /// <summary>
    /// 移除面板
    /// </summary>
    /// <param name="prefabName"></param>
    public void RemovePanel(string prefabName)
    {
        BasePanelUI panelUI = null;

        if (panelDic.ContainsKey(prefabName))
        {
            panelUI = panelDic[prefabName];
            panelDic.Remove(prefabName);
        }

        if (null != panelUI && null != panelUI.gameObject)
        {
            Destroy(panelUI.gameObject);
        }
    }

    public Sprite GetGameIcon(string _iconName)
    {
        // On a missing icon this logs the name and returns null.
        Sprite sprite = Resources.Load<Sprite>("UI/Art/ICON/" + _iconName);

        if (null == sprite)
        {
            Debug.LogError("获取ICON 失败，icon名字 ： " + _iconName);
        }

        return sprite;
    }
}

[System.Serializable]
public class SelviLinGameData
{
    public EGameType gameType;
    public string name;
    public string introduce;

    public string appleId;
    public string androidUrl;
    public string android_TAP_URL;
    public string android_3839_URL;
    public string android_COOL_URL;

    public string iconName;
    public string imagePath;
}
