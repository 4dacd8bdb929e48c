// Stand-in for the LeanTween kit: its event table and the tween handles that the HUD makes and
// cancels. Tweens are kept by id until cancelled; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTEvent
{
    public int id;
    public LTEvent(int id) { this.id = id; }
}

public class LTDescr
{
    public int id;
    public bool loopPingPong;
    public LTDescr setLoopPingPong() { loopPingPong = true; return this; }
}

public static class LeanTween
{
    static readonly Dictionary<int, Action<LTEvent>> listeners = new Dictionary<int, Action<LTEvent>>();
    static readonly Dictionary<int, LTDescr> tweens = new Dictionary<int, LTDescr>();
    static int lastId;

    public static void addListener(int eventId, Action<LTEvent> callback)
    {
        Action<LTEvent> current;
        listeners.TryGetValue(eventId, out current);
        listeners[eventId] = current + callback;
    }

    public static void removeListener(int eventId, Action<LTEvent> callback)
    {
        Action<LTEvent> current;
        if (listeners.TryGetValue(eventId, out current))
            listeners[eventId] = current - callback;
    }

    public static void dispatchEvent(int eventId)
    {
        Action<LTEvent> current;
        if (listeners.TryGetValue(eventId, out current) && current != null)
            current(new LTEvent(eventId));
    }

    /// <summary>
    /// The color and time are ignored; LeanTween's textColor tweens the text's color over that
    /// time.
    /// </summary>
    public static LTDescr textColor(RectTransform rectTransform, Color to, float time)
    {
        var tween = new LTDescr { id = ++lastId };
        tweens[tween.id] = tween;
        return tween;
    }

    public static void cancel(int id) { tweens.Remove(id); }
}
