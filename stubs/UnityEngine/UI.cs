// Stand-in for Unity's UI module (UnityEngine.UI, EventSystems, Events, CanvasGroup): widget state and events; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;

        public static UIVertex simpleVert => new() { color = Color.white };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> _calls = new();

        public void AddListener(UnityAction call) => _calls.Add(call);
        public void RemoveListener(UnityAction call) => _calls.Remove(call);

        public void Invoke()
        {
            foreach (var call in _calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> _calls = new();

        public void AddListener(UnityAction<T0> call) => _calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => _calls.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in _calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
    }

    /// <summary>Made and passed by the host, which plays the event system's part.</summary>
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    /// <summary>The vertices and triangle indices that a graphic's OnPopulateMesh puts in.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> _vertices = new();
        readonly List<int> _indices = new();

        public int currentVertCount => _vertices.Count;
        public int currentIndexCount => _indices.Count;

        public void Clear()
        {
            _vertices.Clear();
            _indices.Clear();
        }

        public void AddVert(UIVertex v) => _vertices.Add(v);

        public void AddTriangle(int idx0, int idx1, int idx2) => _indices.AddRange(new[] { idx0, idx1, idx2 });

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = _vertices[i];
    }

    public abstract class Graphic : UIBehaviour
    {
        /// <summary>
        /// A plain field in this stub, so a new color rebuilds nothing, while in Unity setting
        /// color marks the graphic's vertices dirty.
        /// </summary>
        public Color color = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;

        /// <summary>The mesh last built by SetVerticesDirty.</summary>
        public VertexHelper Mesh { get; private set; }

        /// <summary>Rebuilds the mesh at once (Unity waits for the next canvas update).</summary>
        public void SetVerticesDirty()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            Mesh = vh;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
    }

    public class Text : Graphic
    {
        /// <summary>
        /// A plain field in this stub, so a new text builds no mesh, while Unity's text property
        /// marks the graphic dirty.
        /// </summary>
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;

        /// <summary>False when it or any CanvasGroup on it or above it is not interactable.</summary>
        public bool IsInteractable()
        {
            for (var t = transform; t is not null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>())
                    if (!group.interactable) return false;
            return interactable;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float _value;

        public SliderEvent onValueChanged { get; } = new();

        /// <summary>Kept within 0..1; a change calls onValueChanged.</summary>
        public float value
        {
            get => _value;
            set
            {
                value = Mathf.Clamp01(value);
                if (value == _value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] float _vertical = 1;

        public ScrollRectEvent onValueChanged { get; } = new();

        /// <summary>Only the value: the content does not move. A change calls onValueChanged.</summary>
        public float verticalNormalizedPosition
        {
            get => _vertical;
            set
            {
                if (value == _vertical) return;
                _vertical = value;
                onValueChanged.Invoke(new Vector2(0, value));
            }
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>There is no layout engine: sizes stay as they are.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
