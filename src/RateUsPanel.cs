/*
 * Rating prompt whose Show resets the prompt text before activating. Its rate button asks Main to
 * open the current game's store page and leaves the panel open.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsPanel : BasePanelUI
{
    public Button rateButton;
    public Text contentText;

    public override void BtnEvent()
    {
        base.BtnEvent();
        rateButton.onClick.AddListener(() => { Singleton<Main>.Instance.OpenCurGameOnMarket(); });
    }

    public override void Show()
    {
        contentText.text = "留下你的宝贵意见";
        base.Show();
    }
}
