// Stand-in for the AdMob ad plug-in: it shows no ad and reaches no ad service. It prints what it would show
// (the banner's kind and place, shown or hidden) and keeps whether ads are shown.
using UnityEngine;

public static class AdMobUnityPlugin
{
    static string banner = "", horizontal = "", vertical = "";
    public static bool adsShown;

    public static void SetBanner(string kind) => banner = kind;

    public static void SetPosition(string horizontalPlace, string verticalPlace)
    {
        horizontal = horizontalPlace;
        vertical = verticalPlace;
    }

    public static void ShowAds()
    {
        adsShown = true;
        PlayerLoop.Say("[ad] would show an ad banner" + (banner.Length > 0 ? $" ({banner}, {horizontal} {vertical})" : ""));
    }

    public static void HideAds()
    {
        adsShown = false;
        PlayerLoop.Say("[ad] banner hidden");
    }
}
