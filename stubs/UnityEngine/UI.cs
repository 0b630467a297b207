// Stand-in for Unity's UI: UnityEvents, pointer events, canvases and the UI components the scripts use.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase { }

    // Invoke calls the listeners as they stood when it began, so a listener may add or remove others.
    public abstract class UnityEventBase<TAction> : UnityEventBase where TAction : System.Delegate
    {
        internal readonly List<TAction> m_Calls = new List<TAction>();
        public void AddListener(TAction call) { m_Calls.Add(call); }
        public void RemoveListener(TAction call) { m_Calls.Remove(call); }
        public void RemoveAllListeners() { m_Calls.Clear(); }
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var call in m_Calls.ToArray()) call(); }
    }

    public abstract class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var call in m_Calls.ToArray()) call(arg0); }
    }

    public abstract class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1) { foreach (var call in m_Calls.ToArray()) call(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        public void SetNativeSize()
        {
            // Copies the sprite's pixel size straight to sizeDelta, unlike Unity, which divides it
            // by the sprite's pixels per unit over the canvas's reference pixels per unit and also
            // sets anchorMax to anchorMin.
            if (sprite != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    // A click reaches onClick only while the Button is enabled and its object active in the hierarchy.
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        public float maxValue = 1f;
    }

    public class GridLayoutGroup : MonoBehaviour { }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}
