/*
 * Attaches a callback for one event type to a GameObject, reusing its EventTrigger or adding one
 * when it has none.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 给物体的EventTrigger添加事件监听。
/// </summary>
public class EventTriggerUtils
{
    public static void AddListener(GameObject obj, EventTriggerType eventType, UnityAction<BaseEventData> action)
    {
        EventTrigger trigger = obj.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = obj.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventType;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(action);
        // Each call appends a new entry, so adding the same action twice for one event type makes
        // it run twice per event.
        trigger.triggers.Add(entry);
    }
}
