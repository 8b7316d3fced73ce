/*
 * Global event bus: a singleton map from EventName to a UnityEvent that takes one object. An entry
 * is created on the first AddListener for that name. Listeners cast the payload themselves.
 * Triggering a name with no entry does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UnityEventObject : UnityEvent<System.Object> { }

public class EventManager : Singleton<EventManager> {
    private Dictionary<EventName, UnityEventObject> eventDictionary = new Dictionary<EventName, UnityEventObject>();
    public static void AddListener(EventName eventName, UnityAction<System.Object> listener) {
        UnityEventObject thisEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent.AddListener(listener);
        }
        else {
            thisEvent = new UnityEventObject();
            thisEvent.AddListener(listener);
            Instance.eventDictionary.Add(eventName, thisEvent);
        }
    }

    /// <summary>
    /// The entry stays in the map even after its last listener is removed.
    /// </summary>
    public static void RemoveListener(EventName eventName, UnityAction<System.Object> listener) {
        UnityEventObject thisEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent.RemoveListener(listener);
        }
    }

    /// <summary>
    /// param defaults to null, so a listener that casts to a value type, such as an int count,
    /// needs a real payload.
    /// </summary>
    public static void TriggerEvent(EventName eventName, System.Object param = null) {
        UnityEventObject thisEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent.Invoke(param);
        }
    }

}
