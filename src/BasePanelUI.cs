/*
 * Base class for panels whose visible content lives under rootRect. Start calls Init, which calls
 * BtnEvent, so subclasses hook their buttons once. Show and Hide only toggle rootRect's
 * GameObject. OnClose also hides, then destroys the panel's own GameObject through OnRealse, so a
 * closed panel cannot be shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BasePanelUI : MonoBehaviour
{
    public delegate void BtnEventCallBack();

    public RectTransform rootRect;
    public Button closeBtn;

    private RectTransform curRectTransform;

    /// <summary>
    /// This lazily cached rect is what UIManager reparents and positions.
    /// </summary>
    public RectTransform CurRectTransform
    {
        get
        {
            if (null == curRectTransform)
            {
                curRectTransform = GetComponent<RectTransform>();
            }

            return curRectTransform;
        }
    }

    void Start()
    {
        Init();
    }

    void Update()
    {

    }

    /// <summary>
    /// Subclasses overriding Init must call base.Init, or BtnEvent never runs and no buttons are
    /// wired.
    /// </summary>
    public virtual void Init()
    {
        BtnEvent();
    }

    public virtual void BtnEvent()
    {
        if (null != closeBtn)
        {
            // The close button only hides, keeping the panel for reuse, whereas OnClose destroys
            // it.
            closeBtn.onClick.AddListener(Hide);
        }
    }

    public virtual void Show()
    {
        rootRect.gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        rootRect.gameObject.SetActive(false);
    }

    public virtual void OnClose()
    {
        rootRect.gameObject.SetActive(false);
        OnRealse();
    }

    public virtual void OnRealse()
    {
        Destroy(gameObject);
    }

    public void SetAsFirst()
    {
        if (null != CurRectTransform)
        {
            CurRectTransform.SetAsFirstSibling();
        }
    }

    public void SetAsLast()
    {
        if (null != CurRectTransform)
        {
            CurRectTransform.SetAsLastSibling();
        }
    }

    public bool IsShow()
    {
        // activeSelf reads rootRect's own flag and ignores whether its parents are active.
        return rootRect.gameObject.activeSelf;
    }
}
