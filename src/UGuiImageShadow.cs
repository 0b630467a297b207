/*
 * Draws a drop shadow for an Image by creating a sibling Image with the same sprite, size,
 * rotation and scale, tinted shadowColor and moved by offset. Start builds the shadow once.
 * LateUpdate copies the source's transform every frame, after other scripts have moved it.
 * OnDestroy removes the shadow together with its source.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 给UI图片添加阴影
/// </summary>
[RequireComponent(typeof(Image))]
public partial class UGuiImageShadow : MonoBehaviour {

    private Image curImage;       //当前图片
    private Image shadowImage;    //阴影图片
    public Vector3 offset;        //阴影偏移
    public Color shadowColor;     //阴影颜色

    public UGuiImageShadow()
    {
        // By default the shadow is moved 3 units right and up in world space and drawn black at
        // 30% opacity.
        offset = new Vector3(3, 3, 0);
        shadowColor = new Color(0,0,0,0.3f);
    }

	// Use this for initialization
	void Start () {
        curImage = gameObject.GetComponent<Image>();
        InitShadow();
	}

    void InitShadow()
    {
        GameObject go = new GameObject(gameObject.name + "_shadow");
        shadowImage = go.AddComponent<Image>();
        shadowImage.sprite = curImage.sprite;
        shadowImage.transform.parent = curImage.transform.parent;

        // The offset is added in world space, so it does not turn or scale along with the image.
        shadowImage.transform.position = curImage.transform.position + offset; 
        shadowImage.transform.rotation = curImage.transform.rotation;
        shadowImage.transform.localScale = curImage.transform.localScale;

        shadowImage.rectTransform.sizeDelta = curImage.rectTransform.sizeDelta;
        shadowImage.color = shadowColor;
        // UI siblings are drawn in order, so the first sibling renders behind the source image.
        shadowImage.rectTransform.SetAsFirstSibling(); // 然后设置阴影到第一层
    }
    void UpdateShadow()
    {
        if (null != shadowImage)
        {
            shadowImage.transform.position = curImage.transform.position + offset;
            shadowImage.transform.rotation = curImage.transform.rotation;
            shadowImage.transform.localScale = curImage.transform.localScale;
        }
    }

    void LateUpdate()
    {
        UpdateShadow();
    }

    void OnDestroy()
    {
        print("Script was destroyed");
        if (null != shadowImage)
        {
            Destroy(shadowImage.gameObject);
        }
    }
}
