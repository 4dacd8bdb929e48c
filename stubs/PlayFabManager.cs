// Stand-in for the PlayFab analytics service: it keeps the custom events that it is sent.
using System.Collections.Generic;

public class PlayFabManager
{
    public static PlayFabManager instance = new PlayFabManager();
    public readonly List<string> events = new List<string>();

    public void TriggerCustomEvent(string eventName) { events.Add(eventName); }
}
