/*
 * Shows a text tip and hides it after a delay in seconds, defaulting to 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageTipUI : BasePanelUI
{
    public Image bgImage;
    public Text content;
    public float hideTime;

    public void ShowTip(string tip, float _hideTime = 2)
    {
        Show();
        content.text = tip;
        // Cancelling first resets the timer, so the latest tip gets its full time: a tip at 0s and
        // another at 1s hide together at 3s.
        CancelInvoke();
        Invoke("Hide", _hideTime);
    }
}
