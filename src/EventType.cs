/// <summary>
/// LeanTween event ids of the level's panels.
/// </summary>
public enum EventType
{
    PAUSE,
    END_DOUBLE
}
