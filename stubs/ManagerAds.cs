// Stand-in for ManagerAds, the game's ad service that is not rebuilt: keeps whether the banner shows and prints each change.
using System;

public static class ManagerAds
{
    public static bool IsBannerShown { get; private set; }

    public static void ShowBanner()
    {
        if (IsBannerShown)
            return;
        IsBannerShown = true;
        Console.WriteLine("Banner shown");
    }

    public static void HideBanner()
    {
        if (!IsBannerShown)
            return;
        IsBannerShown = false;
        Console.WriteLine("Banner hidden");
    }
}
