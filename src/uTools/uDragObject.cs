/*
 * Drag handler that moves a RectTransform by the pointer's per-event delta. Each drag event starts
 * a short position tween from the current local position to the shifted one instead of setting the
 * position directly. When target is unset, it falls back to this object's own RectTransform.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace uTools
{
    [AddComponentMenu("uTools/Internal/Drag Object(uTools)")]
    public class uDragObject : MonoBehaviour, IDragHandler
    {
        public RectTransform target;

        private RectTransform cacheTarget
        {
            get
            {
                if (this.target == null)
                {
                    this.target = this.GetComponent<RectTransform>();
                }
                return this.target;
            }
        }
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        public void OnDrag(PointerEventData eventData)
        {
            var pos = this.cacheTarget.localPosition;
            // Pointer delta is in screen pixels but is added to localPosition unscaled, so canvas
            // or parent scaling makes the object move more or less than the pointer.
            var newPos = pos + new Vector3(eventData.delta.x, eventData.delta.y, 0);
            uTweenPosition.Begin(this.cacheTarget.gameObject, pos, newPos, 0.02f);
        }
    }
}
