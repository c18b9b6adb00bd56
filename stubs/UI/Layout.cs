// Stand-in for Unity's UnityEngine.UI scrolling and layout (not the real engine): ScrollRect moved by drags
// (clamped: the content, its rect taken from its pivot, keeps covering the view), a one-column GridLayoutGroup,
// and an inert ContentSizeFitter.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IDragHandler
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
                return new Vector2(Norm(cp.x, content.sizeDelta.x * cs.x, content.pivot.x, vp.x, v.sizeDelta.x * vs.x),
                    Norm(cp.y, content.sizeDelta.y * cs.y, content.pivot.y, vp.y, v.sizeDelta.y * vs.y));
            }
        }

        static float Norm(float cPos, float cSize, float pivot, float vPos, float vSize)
        {
            float hidden = cSize - vSize;
            return Math.Abs(hidden) < 1e-6f ? 0f : ((vPos - vSize / 2f) - (cPos - pivot * cSize)) / hidden;
        }

        // How far the content (pos, size, pivot) must move to cover the view (centre, size); a smaller one keeps to the top (right).
        static float Fit(float pos, float size, float pivot, float vPos, float vSize)
        {
            float top = pos + (1f - pivot) * size, bottom = top - size, vTop = vPos + vSize / 2f;
            return size <= vSize || top < vTop ? vTop - top : Math.Min(0f, vTop - vSize - bottom);
        }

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
            var v = transform as RectTransform;
            if (v != null)
            {
                Vector3 lv = content.parent != null ? content.parent.InverseTransformPoint(v.position) : v.position, ls = content.localScale;
                Vector3 vs = new Vector3(v.sizeDelta.x * v.lossyScale.x / s.x, v.sizeDelta.y * v.lossyScale.y / s.y, 0f);
                content.localPosition += new Vector3(horizontal ? Fit(content.localPosition.x, content.sizeDelta.x * ls.x, content.pivot.x, lv.x, vs.x) : 0f,
                    vertical ? Fit(content.localPosition.y, content.sizeDelta.y * ls.y, content.pivot.y, lv.y, vs.y) : 0f, 0f);
            }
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
