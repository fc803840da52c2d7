// Stand-in for the engine's UI types (Canvas, UIVertex, Graphic, Image, Text, Button, Slider).
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
        public Vector2 uv0;
    }
}

namespace UnityEngine.UI
{
    using System.Collections.Generic;

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        public int currentVertCount => verts.Count;
        public void Clear() { verts.Clear(); }
        public void PopulateUIVertex(ref UIVertex v, int i) { v = verts[i]; }
        public void SetUIVertex(UIVertex v, int i) { verts[i] = v; }
        public void AddVert(Vector3 position, Color color, Vector2 uv0) { verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 }); }
    }

    public abstract class Graphic : MonoBehaviour
    {
        Color _color = Color.white;
        bool dirty = true;
        public virtual Color color { get => _color; set { _color = value; SetVerticesDirty(); } }
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetVerticesDirty() { dirty = true; }

        // The rect's quad around the pivot (centre): bottom-left, top-left, top-right, bottom-right.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var rt = rectTransform;
            float w = rt != null ? rt.sizeDelta.x / 2 : 0, h = rt != null ? rt.sizeDelta.y / 2 : 0;
            vh.AddVert(new Vector3(-w, -h, 0), color, new Vector2(0, 0));
            vh.AddVert(new Vector3(-w, h, 0), color, new Vector2(0, 1));
            vh.AddVert(new Vector3(w, h, 0), color, new Vector2(1, 1));
            vh.AddVert(new Vector3(w, -h, 0), color, new Vector2(1, 0));
        }

        internal static void RebuildDirty()
        {
            foreach (var g in Engine.FindAll<Graphic>())
            {
                if (!g.dirty || !g.enabled || !g.gameObject.activeInHierarchy) continue;
                // The built vertices are dropped and nothing is drawn, whereas Unity passes them
                // to the canvas renderer.
                var vh = new VertexHelper();
                g.OnPopulateMesh(vh);
                g.dirty = false;
            }
        }
    }

    public class Image : Graphic
    {
        Sprite _sprite;
        public Sprite sprite { get => _sprite; set { _sprite = value; SetVerticesDirty(); } }
    }

    public class Text : Graphic
    {
        string _text = "";
        int _fontSize = 14;
        public string text { get => _text; set { _text = value; SetVerticesDirty(); } }
        public int fontSize { get => _fontSize; set { _fontSize = value; SetVerticesDirty(); } }
    }

    /// <summary>
    /// This stub has no interactable flag or transitions; Unity's Button also requires interactable
    /// before it invokes onClick.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image => GetComponent<Image>();
    }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float _value;
        public float value
        {
            get => _value;
            // The range is fixed at 0 to 1 here; Unity's Slider clamps to its minValue and
            // maxValue and can round to whole numbers.
            set { float v = Math.Clamp(value, 0f, 1f); if (v == _value) return; _value = v; onValueChanged.Invoke(v); }
        }

        // Pointer down and drag: the value is the pointer's x across the slider's rect.
        internal void SetFromPointer(Vector2 p)
        {
            var rt = transform as RectTransform;
            if (rt == null || rt.sizeDelta.x <= 0) return;
            value = (p.x - (rt.position.x - rt.sizeDelta.x / 2)) / rt.sizeDelta.x;
        }
    }
}
