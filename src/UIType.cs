/// <summary>
/// Windows that UIMainController loads from Resources, under "UI/" and the type's name.
/// </summary>
public enum UIType
{
    MapChoosePlane,
    MoreGame
}
