using UnityEngine;

/// <summary>
/// A weapon that a level offers to try.
/// </summary>
public class WeaponItem : ScriptableObject
{
    public vp_ItemType type;
}
