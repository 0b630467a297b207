/*
 * Panel that wires an ad button with an empty handler. In Init it snaps to fromPos and primes a
 * position tween from fromPos to toPos, left disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MessageAdsTweenUI : BasePanelUI
{
    public Button adsBtn;

    public uTools.uTweenPosition tweenPosition;
    public Vector3 fromPos;
    public Vector3 toPos;

    public override void Init()
    {
        base.Init();
        // base.Init has already wired buttons; the tween stays disabled so nothing moves until it
        // is enabled.
        transform.localPosition = fromPos;
        tweenPosition.from = fromPos;
        tweenPosition.to = toPos;
        tweenPosition.enabled = false;
    }

    public override void BtnEvent()
    {
        base.BtnEvent();

        adsBtn.onClick.AddListener(OnAdsBtnClick);
    }

    private void OnAdsBtnClick()
    {

    }
}
