/// <summary>
/// A class that registers to, and triggers, EventDispatcher's events.
/// </summary>
public interface EventListener
{
    void RegisterEvent();
    void TriggerNeedEvents();
    void UnRegisterEvent();
}
