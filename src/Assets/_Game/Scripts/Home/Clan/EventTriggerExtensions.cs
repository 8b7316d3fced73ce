/*
 * Hooks a string-taking action to one pointer event, adding an EventTrigger to the object when it
 * has none.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public static class EventTriggerExtensions
{
    // Calls action(param) when the object gets the pointer event.
    public static void AttachEventTrigger(this GameObject gameObject, Action<string> action, string param, EventTriggerType eventType)
    {
        EventTrigger trigger = gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
            trigger = gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventType;
        // Entries pile up, so a second call for the same event makes the action run twice.
        entry.callback.AddListener(data => action(param));
        trigger.triggers.Add(entry);
    }
}
