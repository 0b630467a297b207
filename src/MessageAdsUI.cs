/*
 * Panel that adds nothing to the base beyond wiring its close button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageAdsUI : BasePanelUI
{
    public override void BtnEvent()
    {
        base.BtnEvent();
    }
}
