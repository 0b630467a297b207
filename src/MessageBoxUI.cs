/*
 * Confirmation dialog with one or two buttons. A Show method stores the callbacks and fills the
 * texts. Either button runs its callback and then closes, which destroys the dialog. Labels keep
 * their prefab text when given a null or empty string.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxUI : BasePanelUI
{
    public Text contentText;

    public Button okButton;
    public Text okText;

    public Button cancelButton;
    public Text cancelText;

    private BtnEventCallBack OKCallBack;
    private BtnEventCallBack CancelCallBack;

    public void ShowMessageOneBtn(string content, BtnEventCallBack callBack, string _okText)
    {
        // The cancel button is hidden here, so its callback cannot be reached in this mode.
        OKCallBack = callBack;
        contentText.text = content;
        cancelButton.gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(_okText))
        {
            okText.text = _okText;
        }
    }

    public void ShowMessageTwoBtn(string content, string ok, string cancel, BtnEventCallBack _okCallBack, BtnEventCallBack _cancelCallBack)
    {
        // Either callback may be null; the click handlers check before invoking.
        OKCallBack = _okCallBack;
        CancelCallBack = _cancelCallBack;
        contentText.text = content;

        if (!string.IsNullOrEmpty(ok))
        {
            okText.text = ok;
        }

        if (!string.IsNullOrEmpty(cancel))
        {
            cancelText.text = cancel;
        }
    }

    public override void BtnEvent()
    {
        base.BtnEvent();

        okButton.onClick.AddListener(OnOKBtnClick);
        cancelButton.onClick.AddListener(OnCancelBtnClick);
    }

    private void OnOKBtnClick()
    {
        if (OKCallBack != null)
        {
            OKCallBack();
        }

        // The callback runs before closing, so it can still touch the dialog.
        OnClose();
    }

    private void OnCancelBtnClick()
    {
        if (CancelCallBack != null)
        {
            CancelCallBack();
        }

        OnClose();
    }

    public override void OnRealse()
    {
        // Unity defers Destroy to the end of the frame, so clearing the callbacks afterwards still
        // runs and drops their references.
        base.OnRealse();
        OKCallBack = null;
        CancelCallBack = null;
    }
}
