/*
 * Shows a carousel of ad cards taken from the UIManager's shared array. BtnEvent loads that array
 * into data and wires the arrow and action buttons. ShowAds opens the panel on a random card, and
 * the arrows step through the cards with wraparound. UpdateBackground is the only place curIndex
 * changes, and it also swaps the background sprite and the action button's label. Clicking the
 * action button opens a store page or URL chosen by the card's tipType, then closes and destroys
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AdsPanel : BasePanelUI
{
    public Button leftButton;
    public Button rightButton;
    public Button freePlayButton;
    public Text freeButtonText;

    public BackgroundFitter background;
    public AdsPanelData[] data;

    private int curIndex;

    public override void BtnEvent()
    {
        // This runs from Start via Init and replaces any inspector-assigned array, so a ShowAds
        // call before Start sees the inspector value.
        data = Singleton<UIManager>.Instance.adsDataArray;

        base.BtnEvent();
        leftButton.onClick.AddListener(() => { MovePrevious(); });
        rightButton.onClick.AddListener(() => { MoveNext(); });
        freePlayButton.onClick.AddListener(() => { FreePlayBtnClick(); });
    }

    public void ShowAds()
    {
        if (data == null || data.Length < 1)
        {
            return;
        }

        Show();
        // The integer overload of Random.Range excludes the upper bound, so the pick is 0 to
        // Length-1.
        UpdateBackground(UnityEngine.Random.Range(0, data.Length));
    }

    private void UpdateBackground(int index)
    {
        // A null entry leaves both curIndex and the current picture unchanged.
        if (index < data.Length && data[index] != null)
        {
            Sprite image = Resources.Load<Sprite>(data[index].imagePath);
            background.SetImageSize(image);
            curIndex = index;
            UpdateFreeButton(index);
        }
    }

    private void UpdateFreeButton(int index)
    {
        if (index < data.Length && data[index] != null)
        {
            // QUN cards get one label, and every other tipType shares the other.
            if (data[index].tipType == ETipType.QUN)
            {
                freeButtonText.text = "加群";
            }
            else
            {
                freeButtonText.text = "免费玩";
            }
        }
    }

    private void MoveNext()
    {
        // This wraps forward: with two cards, stepping on from index 1 returns to 0.
        if (curIndex + 1 < data.Length)
        {
            UpdateBackground(curIndex + 1);
        }
        else
        {
            UpdateBackground(0);
        }
    }

    private void MovePrevious()
    {
        // This wraps backward: from index 0 it jumps to the last card, Length-1.
        if (curIndex - 1 < 0)
        {
            UpdateBackground(data.Length - 1);
        }
        else
        {
            UpdateBackground(curIndex - 1);
        }
    }

    private void FreePlayBtnClick()
    {
        // curIndex starts at 0, so the first card is used if no card was ever shown.
        AdsPanelData msg = data[curIndex];

        if (msg.tipType == ETipType.APP_STORE)
        {
            Util.OpenOnMarket(msg.appID);
        }
        else if (msg.tipType == ETipType.OPEN_URL)
        {
            Application.OpenURL(msg.url);
        }
        else if (msg.tipType == ETipType.QUN)
        {
            Application.OpenURL(msg.url);
        }

        // Any tipType not matched above only closes the panel.
        OnClose();
    }
}

[System.Serializable]
public class AdsPanelData
{
    public ETipType tipType;
    public EGameType gameType;

    public string appID;
    public string url;

    public string imagePath;

    public AdsPanelData(ETipType _tipType, EGameType _gameType, string _appID, string _url, string _imagePath)
    {
        this.tipType = _tipType;
        this.gameType = _gameType;
        this.appID = _appID;
        this.url = _url;

        // The prefix builds a Resources path, which Resources.Load later takes without a file
        // extension.
        imagePath = "UI/Art/AdsImage/" + _imagePath;
    }
}
