/*
 * Scene-wide event bus keyed by any enum value. Handlers added with isUseOnce run on the next dispatch only.
 * A dispatch calls the handlers registered when it starts; one that throws is logged and the rest still run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void EventHandle(params object[] args);

public class GlobalEvent
{
    static Dictionary<Enum, List<EventHandle>> events = new Dictionary<Enum, List<EventHandle>>();
    static Dictionary<Enum, List<EventHandle>> onceEvents = new Dictionary<Enum, List<EventHandle>>();

    public static void AddEvent(Enum type, EventHandle handle, bool isUseOnce = false)
    {
        Dictionary<Enum, List<EventHandle>> dic = isUseOnce ? onceEvents : events;
        if (!dic.ContainsKey(type)) dic.Add(type, new List<EventHandle>());
        dic[type].Add(handle);
    }

    public static void RemoveEvent(Enum type, EventHandle handle)
    {
        if (events.ContainsKey(type)) events[type].Remove(handle);
        if (onceEvents.ContainsKey(type)) onceEvents[type].Remove(handle);
    }

    public static void DispatchEvent(Enum type, params object[] args)
    {
        List<EventHandle> handles = events.ContainsKey(type) ? new List<EventHandle>(events[type]) : new List<EventHandle>();
        if (onceEvents.ContainsKey(type))
        {
            handles.AddRange(onceEvents[type]);
            onceEvents.Remove(type);
        }
        foreach (EventHandle handle in handles)
        {
            try { handle(args); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
