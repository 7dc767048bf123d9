// Engine stand-in: UnityEngine.UI and UnityEngine.EventSystems. Nothing is drawn: Text keeps its
// text, Image its sprite and fillAmount (clamped to 0..1), Button its onClick (a tap is
// onClick.Invoke()), Slider and Scrollbar their clamped values.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public abstract class AbstractEventData { }
    /// <summary>
    /// The eventSystem argument is dropped in this stub, unlike Unity, where BaseEventData keeps it
    /// and reads the current selection and input module from it.
    /// </summary>
    public class BaseEventData : AbstractEventData { public BaseEventData(EventSystem eventSystem) { } }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 delta { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string value = "";
        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return overrideField ?? sprite; } set { overrideField = value; } }
        Sprite overrideField;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float min, max = 1f, current;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return min; } set { min = value; Set(current, false); } }
        public float maxValue { get { return max; } set { max = value; Set(current, false); } }
        public float value { get { return current; } set { Set(value, true); } }

        void Set(float input, bool notify)
        {
            float clamped = Mathf.Clamp(input, min, max);
            if (clamped == current) return;
            current = clamped;
            if (notify) onValueChanged.Invoke(current);
        }
    }

    public class Scrollbar : Selectable
    {
        float current;
        public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        public VertexHelper() { }
        public VertexHelper(List<UIVertex> stream) { vertices.AddRange(stream); }
        public int currentVertCount => vertices.Count;
        /// <summary>
        /// Copies the stored vertices in their stored order in this stub, unlike Unity, where the
        /// stream is built from the triangle indices, so a quad gives six vertices there but four
        /// here.
        /// </summary>
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(vertices); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
