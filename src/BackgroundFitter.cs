/*
 * Resizes the attached Image so the sprite keeps its aspect ratio against the UI root canvas rect.
 * Awake and Start cache three references: the image's RectTransform, the canvas rect and the
 * Image. The canvas rect comes from UIManager, or else from a GameObject named UIRootCanvas.
 * SetImageSize returns quietly until the Image and canvas rect are found, so calls before Start do
 * nothing. Each call resets the image to native size, then chooses a height-fit or width-fit
 * layout by comparing aspect ratios.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/BackgroundFitter")]
[ExecuteInEditMode]
public class BackgroundFitter : MonoBehaviour
{
    private RectTransform m_uiCanvasRect;
    private RectTransform m_painting;
    private Image m_image;

    void Awake()
    {
        m_painting = GetComponent<RectTransform>();
    }

    void Start()
    {
        //初始化图片的RTF
        if (m_painting == null)
        {
            m_painting = GetComponent<RectTransform>();
        }
        if (m_painting == null)
        {
            return;
        }

        //初始化UI画布的RTF
        m_uiCanvasRect = Singleton<UIManager>.Instance.GetRectTransform();

        if (m_uiCanvasRect == null)
        {
            GameObject uiRootCanvas = GameObject.Find("UIRootCanvas");
            m_uiCanvasRect = uiRootCanvas == null ? null : uiRootCanvas.GetComponent<RectTransform>();
        }
        if (m_uiCanvasRect == null)
        {
            return;
        }

        m_image = m_painting.GetComponent<Image>();
        //执行一开始的适配
        SetImageSize();
    }

    /// <summary>
    /// A null sprite keeps the current one and only re-fits it.
    /// </summary>
    public void SetImageSize(Sprite _sprite = null)
    {
        if (null == m_image || null == m_uiCanvasRect || null == m_uiCanvasRect)
        {
            return;
        }

        if (null != _sprite)
        {
            m_image.sprite = _sprite;
        }
        // After SetNativeSize the rect matches the sprite's pixel size, so pw/ph is the sprite's
        // own aspect ratio.
        m_image.SetNativeSize();

        float pw = m_painting.rect.size.x;
        float ph = m_painting.rect.size.y;
        float fw = m_uiCanvasRect.rect.width;

        float fh = m_uiCanvasRect.rect.height;
        //按照比例布置图片
        if (fw > fh)
        {
            // This branch handles a landscape canvas with a relatively wider image. Fitting height
            // makes it cover and overflow sideways: canvas 1334x750 (1.78) with image 2000x1000
            // (2.0) gives 1500x750.
            if (pw / ph > fw / fh)
            {
                //适配高度
                m_painting.anchorMin = new Vector2(0.5f, 0.5f);
                m_painting.anchorMax = new Vector2(0.5f, 0.5f);
                m_painting.pivot = new Vector2(0.5f, 0.5f);

                // 将图片做适配并用RTF进行大小设置
                m_painting.sizeDelta = new Vector2((fh * pw) / ph, fh);
            }
            else
            {
                //适配宽度
                m_painting.anchorMin = new Vector2(0.5f, 1f);
                m_painting.anchorMax = new Vector2(0.5f, 1f);
                m_painting.pivot = new Vector2(0.5f, 1f);
                m_painting.anchoredPosition = Vector2.zero;
                // 将图片做适配并用RTF进行大小设置
                m_painting.sizeDelta = new Vector2(fw, (fw * ph) / pw);
            }
        }
        else
        {
            // Portrait and square canvases always use a centered width fit: canvas 750x1334 with
            // image 1000x500 gives 750x375.
            m_painting.anchorMin = new Vector2(0.5f, 0.5f);
            m_painting.anchorMax = new Vector2(0.5f, 0.5f);
            m_painting.pivot = new Vector2(0.5f, 0.5f);
            // 将图片做适配并用RTF进行大小设置
            m_painting.sizeDelta = new Vector2(fw, (fw * ph) / pw);
        }
    }
}
