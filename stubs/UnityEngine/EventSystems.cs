// Stand-in for the engine's event system: pointer raycasts, enter/exit, click and drag.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected,
        Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored in this stub; Unity's BaseEventData keeps it and
        /// exposes the current input module and selected object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        internal void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(data);
        }
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem cur;
        public static EventSystem current { get => cur; set => cur = value; }
        List<GameObject> hovered = new List<GameObject>();
        GameObject pressed;

        void Awake() { current = this; }

        // Active graphics under active canvases whose rect holds the point, topmost first.
        public void RaycastAll(PointerEventData data, List<RaycastResult> results)
        {
            results.Clear();
            var hits = new List<GameObject>();
            foreach (var c in Engine.FindAll<Canvas>())
                if (c.enabled && c.gameObject.activeInHierarchy) Collect(c.transform, data.position, hits);
            for (int i = hits.Count - 1; i >= 0; i--) results.Add(new RaycastResult { gameObject = hits[i] });
        }

        static void Collect(Transform t, Vector2 p, List<GameObject> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var g = t.GetComponent<Graphic>();
            var rt = t as RectTransform;
            if (g != null && g.enabled && rt != null)
            {
                // The hit test takes position as the rect's centre and sizeDelta as its full size,
                // ignoring pivot, scale, rotation and raycastTarget, unlike Unity's
                // GraphicRaycaster.
                Vector3 c = rt.position; Vector2 s = rt.sizeDelta;
                if (p.x >= c.x - s.x / 2 && p.x <= c.x + s.x / 2 && p.y >= c.y - s.y / 2 && p.y <= c.y + s.y / 2) hits.Add(t.gameObject);
            }
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), p, hits);
        }

        static void Fire(GameObject go, EventTriggerType id, BaseEventData data)
        {
            if (go == null || !go.activeInHierarchy) return;
            // An object whose panel is being destroyed this frame gets no more events.
            for (var t = go.transform; t != null; t = t.parent) if (Engine.destroyQueue.Contains(t.gameObject)) return;
            // Only EventTrigger components receive events in this stub; Unity dispatches to any
            // component that implements the matching handler interface, such as
            // IPointerClickHandler.
            var et = go.GetComponent<EventTrigger>();
            if (et != null && et.enabled) et.Execute(id, data);
        }

        // First object up the chain that handles presses (Button, EventTrigger or Slider).
        static GameObject Handler(List<GameObject> chain)
        {
            foreach (var go in chain)
                if (go.GetComponent<Button>() != null || go.GetComponent<EventTrigger>() != null || go.GetComponent<Slider>() != null) return go;
            return null;
        }

        /// <summary>
        /// Pointer handling runs in this Update here; Unity's EventSystem hands it to an input
        /// module such as StandaloneInputModule.
        /// </summary>
        void Update()
        {
            var m = Input.mousePosition;
            var data = new PointerEventData(this) { position = new Vector2(m.x, m.y) };
            var results = new List<RaycastResult>();
            RaycastAll(data, results);
            var chain = new List<GameObject>();
            for (var t = results.Count > 0 ? results[0].gameObject.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);

            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                pressed = Handler(chain);
                if (pressed != null)
                {
                    Fire(pressed, EventTriggerType.PointerDown, data);
                    Slide(pressed, data);
                }
            }
            else if (Input.GetKeyUp(KeyCode.Mouse0) && pressed != null)
            {
                var go = pressed;
                pressed = null;
                Fire(go, EventTriggerType.PointerUp, data);
                if (go != null && go == Handler(chain) && go.activeInHierarchy)
                {
                    var b = go.GetComponent<Button>();
                    if (b != null && b.enabled) b.onClick.Invoke();
                    Fire(go, EventTriggerType.PointerClick, data);
                }
            }

            foreach (var go in hovered)
                if (!chain.Contains(go)) Fire(go, EventTriggerType.PointerExit, data);
            foreach (var go in chain)
                if (!hovered.Contains(go)) Fire(go, EventTriggerType.PointerEnter, data);
            hovered = chain;

            if (pressed != null && Input.GetKey(KeyCode.Mouse0))
            {
                Fire(pressed, EventTriggerType.Drag, data);
                Slide(pressed, data);
            }
        }

        static void Slide(GameObject go, PointerEventData data)
        {
            var s = go != null && go.activeInHierarchy ? go.GetComponent<Slider>() : null;
            if (s != null && s.enabled) s.SetFromPointer(data.position);
        }
    }
}
