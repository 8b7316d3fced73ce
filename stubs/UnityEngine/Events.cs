// Stand-in for UnityEngine.Events and UnityEngine.EventSystems: UnityEvent runs its listeners (those wired while a
// scene or prefab is made count as the inspector's: a copy keeps them); the pointer
// interfaces, PointerEventData and EventTrigger for the game's UI scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        /// <summary>
        /// Always 0 here, though listeners wired while building act as persistent ones; Unity
        /// counts the persistent listeners.
        /// </summary>
        public int GetPersistentEventCount() => 0;

        // A copy (Instantiate) keeps the listeners wired when the scene or prefab was made, as the inspector's are,
        // each on the copy's own object; those added at run time stay with the original.
        internal abstract UnityEventBase Copy(Func<Delegate, Delegate> remap);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        readonly List<UnityAction> wired = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); if (EngineLoop.building) wired.Add(call); }
        /// <summary>
        /// Also drops a wired listener, whereas Unity's RemoveListener leaves persistent listeners
        /// in place.
        /// </summary>
        public void RemoveListener(UnityAction call) { listeners.Remove(call); wired.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); listeners.AddRange(wired); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
        internal override UnityEventBase Copy(Func<Delegate, Delegate> remap)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction a in wired) { copy.listeners.Add((UnityAction)remap(a)); copy.wired.Add((UnityAction)remap(a)); }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        readonly List<UnityAction<T0>> wired = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); if (EngineLoop.building) wired.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); wired.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); listeners.AddRange(wired); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
        internal override UnityEventBase Copy(Func<Delegate, Delegate> remap)
        {
            var copy = (UnityEvent<T0>)Activator.CreateInstance(GetType());
            foreach (UnityAction<T0> a in wired) { copy.listeners.Add((UnityAction<T0>)remap(a)); copy.wired.Add((UnityAction<T0>)remap(a)); }
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
        public int pointerId { get; set; }
    }

    public class UIBehaviour : MonoBehaviour { }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    // Runs its entries' callbacks for the pointer events it receives.
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();

        /// <summary>
        /// Only the five pointer types exist here; Unity's EventTrigger also handles drag, drop,
        /// scroll, select and more.
        /// </summary>
        void Run(EventTriggerType id, BaseEventData data) { foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data); }
        public void OnPointerEnter(PointerEventData eventData) => Run(EventTriggerType.PointerEnter, eventData);
        public void OnPointerExit(PointerEventData eventData) => Run(EventTriggerType.PointerExit, eventData);
        public void OnPointerDown(PointerEventData eventData) => Run(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp, eventData);
        public void OnPointerClick(PointerEventData eventData) => Run(EventTriggerType.PointerClick, eventData);
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current => FindObjectOfType<EventSystem>();
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject go) => currentSelectedGameObject = go;
        /// <summary>
        /// Always false here; Unity reports whether the pointer is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
    }
}
