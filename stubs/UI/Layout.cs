// Stand-in for Unity's UnityEngine.UI scrolling and layout (not the real engine): ScrollRect moved by drags,
// a one-column GridLayoutGroup, and an inert ContentSizeFitter.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        // (0,0) = content's bottom-left at the view's bottom-left, (1,1) = top-right at top-right.
        public Vector2 normalizedPosition
        {
            get
            {
                var v = transform as RectTransform;
                if (content == null || v == null) return Vector2.zero;
                Vector3 cs = content.lossyScale, vs = v.lossyScale, cp = content.position, vp = v.position;
                return new Vector2(Norm(cp.x, content.sizeDelta.x * cs.x, vp.x, v.sizeDelta.x * vs.x),
                    Norm(cp.y, content.sizeDelta.y * cs.y, vp.y, v.sizeDelta.y * vs.y));
            }
        }

        static float Norm(float cPos, float cSize, float vPos, float vSize)
        {
            float hidden = cSize - vSize;
            return Math.Abs(hidden) < 1e-6f ? 0f : ((vPos - vSize / 2f) - (cPos - cSize / 2f)) / hidden;
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }

        // Screen pixels -> world units (orthographic camera) -> the content parent's local units.
        public virtual void OnDrag(PointerEventData eventData)
        {
            Camera cam = Camera.main;
            if (content == null || cam == null || !IsActive()) return;
            float k = cam.orthographicSize * 2f / Screen.height;
            Vector3 s = content.parent != null ? content.parent.lossyScale : Vector3.one;
            float dx = horizontal && s.x != 0f ? eventData.delta.x * k / s.x : 0f;
            float dy = vertical && s.y != 0f ? eventData.delta.y * k / s.y : 0f;
            content.localPosition += new Vector3(dx, dy, 0f);
            onValueChanged.Invoke(normalizedPosition);
        }
    }

    // While enabled, stacks the active children top-down in one column, child i at y = -(i + 0.5) * cellSize.y.
    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);

        void OnEnable() { Layout(); }
        void LateUpdate() { Layout(); }

        void Layout()
        {
            int n = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform c = transform.GetChild(i);
                if (!c.gameObject.activeSelf) continue;
                c.localPosition = new Vector3(0f, -(n++ * cellSize.y + cellSize.y / 2f), c.localPosition.z);
            }
        }
    }

    public class ContentSizeFitter : UIBehaviour { }
}
