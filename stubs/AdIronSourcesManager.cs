// Stand-in for the IronSource rewarded-video service: the video is always loaded and reports
// that it was watched.
using System;

public class AdIronSourcesManager
{
    public static AdIronSourcesManager instance = new AdIronSourcesManager();

    public bool IsRewardVideoLoaded() { return true; }

    public void ShowRewardVideoArgument(Action<bool> onClosed, string placement) { onClosed(true); }
}
