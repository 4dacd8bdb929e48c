// Stand-in for the shooter kit (vp_*): the player's event handler with the values that the host
// sets, the global event tables, the pause switch and the item type.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void vp_GlobalCallback();
public delegate void vp_GlobalCallback<T>(T arg);
public delegate R vp_GlobalCallbackReturn<R>();

public class vp_GlobalEventTable<D> where D : Delegate
{
    static readonly Dictionary<string, D> table = new Dictionary<string, D>();

    protected static D Get(string name)
    {
        D callbacks;
        table.TryGetValue(name, out callbacks);
        return callbacks;
    }

    public static void Register(string name, D callback) { table[name] = (D)Delegate.Combine(Get(name), callback); }
    public static void Unregister(string name, D callback) { table[name] = (D)Delegate.Remove(Get(name), callback); }
}

public class vp_GlobalEvent : vp_GlobalEventTable<vp_GlobalCallback>
{
    public static void Send(string name) { Get(name)?.Invoke(); }
}

public class vp_GlobalEvent<T> : vp_GlobalEventTable<vp_GlobalCallback<T>>
{
    public static void Send(string name, T arg) { Get(name)?.Invoke(arg); }
}

public class vp_GlobalEventReturn<R> : vp_GlobalEventTable<vp_GlobalCallbackReturn<R>>
{
    public static R Send(string name)
    {
        var callback = Get(name);
        return callback != null ? callback() : default(R);
    }
}

public class vp_Value<V>
{
    public V Value;
    public V Get() { return Value; }
}

public class vp_Activity
{
    public bool Active;
}

/// <summary>
/// Plain fields here. In UFPS these are events bound to the player's components.
/// </summary>
public class vp_PlayerEventHandler : MonoBehaviour
{
    public vp_Activity Dead = new vp_Activity();
    public vp_Value<int> CurrentWeaponIndex = new vp_Value<int>();
    public vp_Value<int> CurrentWeaponAmmoCount = new vp_Value<int>();
    public vp_Value<int> CurrentWeaponClipCount = new vp_Value<int>();
    public vp_Value<float> Health = new vp_Value<float>();
}

public static class vp_TimeUtility
{
    public static bool Paused
    {
        get { return Time.timeScale == 0f; }
        set { Time.timeScale = value ? 0f : 1f; }
    }
}

public static class vp_Utility
{
    public static void Activate(GameObject obj, bool activate) { obj.SetActive(activate); }
}

public class vp_ItemType : ScriptableObject
{
    public Texture2D Icon;
    public string DisplayName;
}
