/// <summary>
/// Fixed game settings: levels per map, the corner-mark switch, and the Android rating link.
/// </summary>
public static class GameConfig
{
    //每張地圖的關卡數
    public const int eachMapLevelCount = 30;
    //是否顯示角標推廣
    public static bool isShowCornerMark = false;
    public const string RateGameAndroidUrl = "market://details?id=com.jalritec.shooter";
}
