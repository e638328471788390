// Engine stand-in (not Unity): UnityEngine.Events and UnityEngine.EventSystems.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected List<Delegate> listeners = new List<Delegate>();
        protected void Raise(params object[] args) { foreach (var d in listeners.ToArray()) d.DynamicInvoke(args); }
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void Invoke() { foreach (UnityAction d in listeners.ToArray()) d(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> a) { listeners.Add(a); }
        public void Invoke(T0 v) { foreach (UnityAction<T0> d in listeners.ToArray()) d(v); }
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> a) { listeners.Add(a); }
        public void Invoke(T0 v, T1 w) { foreach (UnityAction<T0, T1> d in listeners.ToArray()) d(v, w); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData e); }

    public class BaseEventData
    {
        /// <summary>
        /// The EventSystem argument is ignored here, whereas Unity's BaseEventData keeps it to
        /// answer currentInputModule and selectedObject.
        /// </summary>
        public BaseEventData(EventSystem es) { }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem es) : base(es) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>
        /// Only stores the object here; Unity also sends a deselect event to the previously
        /// selected object and a select event to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject g) { currentSelectedGameObject = g; }
    }

    /// <summary>Base of the UI components; they live on a RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
