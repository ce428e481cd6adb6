/*
 * Global event bus keyed by any enum value. DispatchEvent calls the handlers of that value in the
 * order they were added; a handler added with isUseOnce is removed before its first call. A handler
 * that throws is logged and the rest still run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GlobalEvent
{
    static Dictionary<Enum, List<KeyValuePair<EventHandle, bool>>> events = new Dictionary<Enum, List<KeyValuePair<EventHandle, bool>>>();

    public static void AddEvent(Enum type, EventHandle handle, bool isUseOnce = false)
    {
        List<KeyValuePair<EventHandle, bool>> list;
        if (!events.TryGetValue(type, out list))
        {
            list = new List<KeyValuePair<EventHandle, bool>>();
            events.Add(type, list);
        }
        list.Add(new KeyValuePair<EventHandle, bool>(handle, isUseOnce));
    }

    public static void RemoveEvent(Enum type, EventHandle handle)
    {
        List<KeyValuePair<EventHandle, bool>> list;
        if (events.TryGetValue(type, out list))
        {
            list.RemoveAll(item => item.Key == handle);
        }
    }

    public static void DispatchEvent(Enum type, params object[] args)
    {
        List<KeyValuePair<EventHandle, bool>> list;
        if (!events.TryGetValue(type, out list))
        {
            return;
        }
        foreach (KeyValuePair<EventHandle, bool> item in list.ToArray())
        {
            if (item.Value)
            {
                list.Remove(item);
            }
            try { item.Key(args); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
