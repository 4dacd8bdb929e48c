/// <summary>
/// Names of the events sent to PlayFabManager.
/// </summary>
public static class Analytics
{
    public const string startPlayMapEvent = "start_play_map_";
    public const string endPlayMapEvent = "end_play_map_";
    public const string watchRewardVideoAds = "watch_reward_video_ads";
    public const string watchVideoAdsSuccess = "watch_video_ads_success";
}
