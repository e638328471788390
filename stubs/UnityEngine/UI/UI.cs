// Engine stand-in (not Unity): UnityEngine.UI as plain holders. Drawing does nothing; a tap is the
// handler the scene would wire, called by the host.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear() { }
    }

    public interface ILayoutElement { }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual Texture mainTexture { get { return null; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }
    public abstract class MaskableGraphic : Graphic { public bool maskable = true; }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public override Texture mainTexture { get { return sprite != null ? sprite.texture : null; } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
        public override Texture mainTexture { get { return texture; } }
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize = 14;
        public Font font;
        public bool supportRichText = true;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color disabledColor;
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic;
        public Transition transition = Transition.ColorTint;
        public ColorBlock colors = new ColorBlock { disabledColor = Color.gray };
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
        public virtual void OnPointerDown(PointerEventData e) { }
        public virtual void OnPointerUp(PointerEventData e) { }
        public virtual void OnPointerEnter(PointerEventData e) { }
        public virtual void OnPointerExit(PointerEventData e) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        /// <summary>A tap: runs onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData e) { if (IsActive() && interactable) m_OnClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        public ToggleGroup group
        {
            get { return m_Group; }
            set { if (m_Group != null) m_Group.toggles.Remove(this); m_Group = value; if (value != null) { value.toggles.Add(this); if (m_IsOn) value.NotifyToggleOn(this); } }
        }
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.toggles.TrueForAll(t => t == this || !t.m_IsOn)) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.NotifyToggleOn(this);
                // The check graphic is switched on or off as a component here, while Unity fades
                // its alpha and leaves it enabled.
                if (graphic != null) graphic.enabled = value;
                onValueChanged.Invoke(value);
            }
        }
        protected override void Awake() { if (m_Group != null && !m_Group.toggles.Contains(this)) m_Group.toggles.Add(this); }
        /// <summary>
        /// Any pointer button flips the toggle here, while Unity's Toggle reacts only to the left
        /// button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData e) { if (IsActive() && interactable) isOn = !isOn; }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal List<Toggle> toggles = new List<Toggle>();
        internal void NotifyToggleOn(Toggle on) { foreach (var t in toggles.ToArray()) if (t != on && t.isOn) { bool s = allowSwitchOff; allowSwitchOff = true; t.isOn = false; allowSwitchOff = s; } }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
        public RectTransform fillRect;
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, false); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, false); } }
        public float value { get { return m_Value; } set { Set(value, true); } }
        public float normalizedValue
        {
            get { return m_MaxValue == m_MinValue ? 0 : (m_Value - m_MinValue) / (m_MaxValue - m_MinValue); }
            set { this.value = m_MinValue + (m_MaxValue - m_MinValue) * value; }
        }
        void Set(float v, bool send)
        {
            v = Mathf.Clamp(v, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (v == m_Value) return;
            // The new value leaves fillRect untouched here, while Unity moves its anchors to show
            // the fill.
            m_Value = v;
            if (send) onValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        public MovementType movementType = MovementType.Elastic;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        RectTransform View { get { return (RectTransform)transform; } }
        float Range(int axis) { return content == null ? 0 : axis == 0 ? content.sizeDelta.x - View.sizeDelta.x : content.sizeDelta.y - View.sizeDelta.y; }

        /// <summary>0 shows the content's left (bottom) edge, 1 its right (top) edge; the content moves opposite.</summary>
        public float horizontalNormalizedPosition
        {
            get { float r = Range(0); return r <= 0 || content == null ? 0 : -content.anchoredPosition.x / r; }
            set { if (content == null) return; float r = Math.Max(0, Range(0)); content.anchoredPosition = new Vector2(-value * r, content.anchoredPosition.y); onValueChanged.Invoke(normalizedPosition); }
        }
        public float verticalNormalizedPosition
        {
            get { float r = Range(1); return r <= 0 || content == null ? 0 : 1 - content.anchoredPosition.y / r; }
            set { if (content == null) return; float r = Math.Max(0, Range(1)); content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1 - value) * r); onValueChanged.Invoke(normalizedPosition); }
        }
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }
        public virtual void OnBeginDrag(PointerEventData e) { }
        public virtual void OnDrag(PointerEventData e)
        {
            if (content == null) return;
            var d = e.delta;
            // movementType is ignored here: the content follows the drag delta with no clamping or
            // elastic pull, unlike Unity's ScrollRect.
            content.anchoredPosition += new Vector2(horizontal ? d.x : 0, vertical ? d.y : 0);
            onValueChanged.Invoke(normalizedPosition);
        }
        public virtual void OnEndDrag(PointerEventData e) { }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public Text textComponent;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; if (textComponent != null) textComponent.text = m_Text; onValueChanged.Invoke(m_Text); }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField] int m_Value;
        public int value
        {
            get { return m_Value; }
            set { value = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1)); if (m_Value == value) return; m_Value = value; RefreshShownValue(); onValueChanged.Invoke(value); }
        }
        public void RefreshShownValue() { if (captionText != null) captionText.text = options.Count > m_Value ? options[m_Value].text : ""; }
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }
    }

    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }

    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        public float minWidth = -1, minHeight = -1;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }
    public class GridLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Cell size and spacing are only stored. No children are arranged, whereas Unity's
        /// GridLayoutGroup sizes and places them.
        /// </summary>
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        /// <summary>The screen (an overlay canvas covers it).</summary>
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        /// <summary>
        /// In this stub, Selectable does not read these fields, so a Button or Toggle under a
        /// non-interactable group still responds, unlike Unity.
        /// </summary>
        public bool interactable = true;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // The camera is ignored and the result is always true. Unity projects the point
            // through the camera onto the rect's plane and returns false when it misses.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
