/*
 * Passes named events to the listeners added for that name.
 */
using System;
using System.Collections.Generic;

public class EventManager
{
    private Dictionary<string, Action<object>> _listeners = new Dictionary<string, Action<object>>();

    public static EventManager Instance
    {
        get { return Singleton<EventManager>.instance; }
    }

    public void AddEventListener(string eventName, Action<object> listener)
    {
        Action<object> listeners;
        _listeners.TryGetValue(eventName, out listeners);
        _listeners[eventName] = listeners + listener;
    }

    public void DispatchEvent(string eventName, object data)
    {
        Action<object> listeners;
        if (_listeners.TryGetValue(eventName, out listeners) && listeners != null)
        {
            listeners(data);
        }
    }
}
