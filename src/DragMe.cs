/*
 * Lets a unit image be dragged. When a drag begins, it creates a copy of its sprite under the
 * nearest parent Canvas, moves that copy with the pointer and destroys it when the drag ends. The
 * unit id comes from the GameObject's name and its level from GameManager. Units whose level is
 * below 1 cannot be dragged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


[RequireComponent(typeof(Image))]
public partial class DragMe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    int unitId;
    int level;
    GameObject draggingIcon;

    void Start()
    {
        // A name that is not a number leaves unitId at 0, so no level is read. The level then
        // stays 0, which blocks dragging.
        int.TryParse(gameObject.name, out unitId);
        if (unitId > 0)
        {
            level = Singleton<GameManager>.Instance.UnitLevelDic[unitId];
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (level < 1)
        {
            return;
        }
        Canvas _tempCanvas = FindInParents<Canvas>(gameObject);

        if (_tempCanvas == null)
            return;

        // We have clicked something that can be dragged.
        // What we want to do is create an icon for this object.
        draggingIcon = new GameObject("icon");

        draggingIcon.transform.SetParent(_tempCanvas.transform, false);
        // Making the icon the last sibling draws it above the canvas's other children.
        draggingIcon.transform.SetAsLastSibling();
        // The icon carries the source's name, the same string that Start parses as the unit id.
        draggingIcon.name = gameObject.name;

        var image = draggingIcon.AddComponent<Image>();
        // The icon will be under the cursor.
        // We want it to be ignored by the event system.
        var group = draggingIcon.AddComponent<CanvasGroup>();
        // With raycasts off, pointer events pass through the icon to whatever lies under the
        // cursor.
        group.blocksRaycasts = false;

        image.sprite = GetComponent<Image>().sprite;
        image.SetNativeSize();
        // This overrides the size from SetNativeSize, so the icon matches the size of the dragged
        // image.
        image.rectTransform.sizeDelta = GetComponent<Image>().rectTransform.sizeDelta;
        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (draggingIcon != null)
            SetDraggedPosition(eventData);
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        var rt = draggingIcon.GetComponent<RectTransform>();
        rt.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (draggingIcon != null)
            Destroy(draggingIcon);
        draggingIcon = null;
    }

    //从这个物体开始向上面找坐标 直到找到T类型的对象
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        // Checks the object itself first, then each parent in turn, and returns the first match,
        // or null once the root is passed.
        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }
}
