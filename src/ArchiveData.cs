/*
 * Keeps the player's saved data in PlayerPrefs through one lazily made instance. Each getter and
 * setter goes straight to PlayerPrefs with no cache, so a value reads back as soon as it is set.
 */
using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs.
/// </summary>
public class ArchiveData
{
    private static ArchiveData instance;

    public static ArchiveData GetInstance()
    {
        if (instance == null)
            instance = new ArchiveData();
        return instance;
    }

    public void UseMoney(int money)
    {
        // There is no lower bound: 50 saved and 80 used leaves -30. A key that was never saved
        // counts as 0.
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - money);
    }

    public float GetSensivityValue()
    {
        return PlayerPrefs.GetFloat("Sensitivity", 1f);
    }

    public void SetPlayerTryWeaponName(string weaponName)
    {
        PlayerPrefs.SetString("TryWeaponName", weaponName);
    }

    //每張地圖解鎖到的關卡，未存過為1
    public int GetMapLevel(string mapName)
    {
        return PlayerPrefs.GetInt("MapLevel_" + mapName, 1);
    }

    public void SetMapLevel(string mapName, int level)
    {
        // Writes to the same "MapLevel_" key that GetMapLevel reads.
        PlayerPrefs.SetInt("MapLevel_" + mapName, level);
    }

    public int GetIsRateUsFiveStars()
    {
        // Gives 0 when the key was never saved.
        return PlayerPrefs.GetInt("IsRateUsFiveStars");
    }

    public int GetGrenadeNum()
    {
        return PlayerPrefs.GetInt("GrenadeNum");
    }

    public void SetGrenadeNum(int num)
    {
        PlayerPrefs.SetInt("GrenadeNum", num);
    }
}
