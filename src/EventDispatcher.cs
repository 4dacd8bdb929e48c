/*
 * Shares one EventManager through a lazily made EventDispatcher. The manager keeps one multicast
 * Action per event name, adds and removes listeners by name, and TriggerEvent runs that name's
 * listeners in the order they were added.
 */
using System;
using System.Collections.Generic;

public class EventDispatcher
{
    private static EventDispatcher instance;
    private readonly EventManager eventManager = new EventManager();

    public static EventDispatcher GetInstance()
    {
        if (instance == null)
            instance = new EventDispatcher();
        return instance;
    }

    public EventManager GetEventManagerInstance
    {
        get { return eventManager; }
    }
}

/// <summary>
/// Listeners by event name.
/// </summary>
public class EventManager
{
    private readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

    public void AddEventListener(string eventName, Action listener)
    {
        Action current;
        listeners.TryGetValue(eventName, out current);
        // An absent name gives null, and null plus the listener is the listener. Adding the same
        // listener twice makes it run twice.
        listeners[eventName] = current + listener;
    }

    public void RemoveEventListener(string eventName, Action listener)
    {
        Action current;
        // A name whose last listener is removed stays as a key with a null value, which is why
        // TriggerEvent checks for null.
        if (listeners.TryGetValue(eventName, out current))
            listeners[eventName] = current - listener;
    }

    /// <summary>
    /// Listeners read what changed from the saved data; the value travels with the event.
    /// </summary>
    public void TriggerEvent(string eventName, object value)
    {
        Action current;
        if (listeners.TryGetValue(eventName, out current) && current != null)
            current();
    }
}
