// Stand-in for Unity's UnityEngine.EventSystems: the current EventSystem, pointer event data and handler interfaces,
// and EventTrigger. An EventTrigger in a view lists its calls by event:
// { "type": "UnityEngine.EventSystems.EventTrigger", "pointerDown": [calls], "pointerUp": [calls] }.
using System;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() { if (current == null) current = this; }
        /// <summary>
        /// Disabling the current EventSystem leaves current null here even if another one is
        /// enabled; Unity then makes the next enabled one current.
        /// </summary>
        void OnDisable() { if (current == this) current = null; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        public TriggerEvent pointerDown = new TriggerEvent();
        public TriggerEvent pointerUp = new TriggerEvent();

        public virtual void OnPointerDown(PointerEventData eventData) { pointerDown.Invoke(eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { pointerUp.Invoke(eventData); }
    }
}
