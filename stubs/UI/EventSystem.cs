// Stand-in for Unity's UnityEngine.EventSystems (not the real engine): pointer handler interfaces, event data,
// UIBehaviour, EventTrigger, and a static EventSystem through which the player feeds pointer input.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    // Plain shape of the real component: one event per pointer callback, set by views as persistent calls.
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        public TriggerEvent onPointerDown = new TriggerEvent(), onPointerUp = new TriggerEvent();
        public virtual void OnPointerDown(PointerEventData eventData) { onPointerDown.Invoke(eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { onPointerUp.Invoke(eventData); }
    }

    // One pointer (mouse or first finger), in screen pixels. The hit is the last object in depth-first
    // hierarchy order whose rect (centre = position, size = sizeDelta * lossyScale) holds the point and that
    // has a pointer handler (disabled or not interactable ones still block); objects outside an ancestor
    // ScrollRect's rect are clipped as by its viewport mask. Events go to the first object from the hit up
    // its parents with an active, enabled handler of that kind.
    public class EventSystem : UIBehaviour
    {
        static GameObject hit, dragTarget;
        static bool pressed, dragging;
        static Vector2 lastPos;

        internal static void ResetState()
        {
            hit = dragTarget = null;
            pressed = dragging = false;
            lastPos = Vector2.zero;
        }

        public static void PointerDown(Vector2 screen)
        {
            Input.SimulateMouse(screen, true);
            pressed = true; dragging = false; dragTarget = null;
            lastPos = screen;
            hit = Raycast(screen);
            if (hit != null) Execute<IPointerDownHandler>(hit, Data(screen, Vector2.zero), (h, d) => h.OnPointerDown(d));
        }

        public static void PointerMove(Vector2 screen)
        {
            Input.SimulateMouse(screen, pressed);
            if (pressed) Move(screen);
            lastPos = screen;
        }

        public static void PointerUp(Vector2 screen)
        {
            if (pressed && screen != lastPos) Move(screen);
            Input.SimulateMouse(screen, false);
            lastPos = screen;
            if (!pressed) return;
            pressed = false;
            var data = Data(screen, Vector2.zero);
            if (hit != null)
            {
                Execute<IPointerUpHandler>(hit, data, (h, d) => h.OnPointerUp(d));
                // The click goes to the pressed object wherever the pointer is released; Unity
                // sends it only when the release is over that same object.
                if (!dragging) Execute<IPointerClickHandler>(hit, data, (h, d) => h.OnPointerClick(d));
            }
            hit = dragTarget = null;
            dragging = false;
        }

        // A tap on target: pointer down, up and click sent straight to its handlers (Input is left alone).
        public static void Tap(GameObject target)
        {
            Camera cam = Camera.main;
            var data = Data(cam != null ? (Vector2)cam.WorldToScreenPoint(target.transform.position) : Vector2.zero, Vector2.zero);
            Send<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d));
            Send<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp(d));
            Send<IPointerClickHandler>(target, data, (h, d) => h.OnPointerClick(d));
        }

        static void Move(Vector2 screen)
        {
            Vector2 delta = screen - lastPos;
            lastPos = screen;
            if (hit == null || delta == Vector2.zero) return;
            var data = Data(screen, delta);
            // Any nonzero movement while pressed starts a drag here, with no pixel threshold like
            // Unity's EventSystem.pixelDragThreshold, and once dragging the click is not sent.
            if (!dragging)
            {
                dragging = true;
                for (Transform t = hit.transform; t != null && dragTarget == null; t = t.parent)
                    if (Handlers<IDragHandler>(t.gameObject).Count > 0) dragTarget = t.gameObject;
            }
            if (dragTarget != null) Send<IDragHandler>(dragTarget, data, (h, d) => h.OnDrag(d));
        }

        static PointerEventData Data(Vector2 pos, Vector2 delta)
        {
            return new PointerEventData(null) { position = pos, delta = delta };
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
            return list;
        }

        static bool Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> f) where T : class
        {
            var hs = Handlers<T>(go);
            foreach (var h in hs) f(h, data);
            return hs.Count > 0;
        }

        static void Execute<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> f) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (Send(t.gameObject, data, f)) return;
        }

        static GameObject Raycast(Vector2 screen)
        {
            Camera cam = Camera.main;
            // Without a main camera nothing is hit, whereas Unity's GraphicRaycaster on a
            // screen-space overlay canvas needs no camera.
            if (cam == null) return null;
            Vector3 w = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
            var roots = new List<Transform>();
            foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>())
                if (mb is IEventSystemHandler && !roots.Contains(mb.transform.root)) roots.Add(mb.transform.root);
            GameObject top = null;
            foreach (var r in roots) Walk(r, w, ref top);
            return top;
        }

        static void Walk(Transform t, Vector3 w, ref GameObject top)
        {
            if (!t.gameObject.activeSelf) return;
            bool inside = Inside(t as RectTransform, w);
            if (!inside && t.GetComponent<ScrollRect>() != null) return;
            if (inside)
                foreach (var c in t.GetComponents<Component>())
                    if (c is IEventSystemHandler) { top = t.gameObject; break; }
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), w, ref top);
        }

        static bool Inside(RectTransform rt, Vector3 w)
        {
            if (rt == null) return false;
            Vector3 c = rt.position, s = rt.lossyScale;
            return Math.Abs(w.x - c.x) <= Math.Abs(rt.sizeDelta.x * s.x) / 2f && Math.Abs(w.y - c.y) <= Math.Abs(rt.sizeDelta.y * s.y) / 2f;
        }
    }
}
