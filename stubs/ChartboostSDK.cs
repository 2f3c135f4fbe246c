// Stand-in for the Chartboost ad SDK, with no ad network behind it.
using System;
using System.Collections.Generic;

namespace ChartboostSDK;

public enum CBLocation { Default }
public enum CBImpressionError { NoAdToServe }

public static class CBExternal
{
    public static void setAutoCacheAds(bool autoCacheAds) => Chartboost.autoCacheAds = autoCacheAds;
}

public static class Chartboost
{
    public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
    public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial, didDisplayInterstitial;

    // While set, there is no ad to serve and every load fails.
    public static bool noAdToServe;
    public static readonly HashSet<CBLocation> cached = new();
    internal static bool autoCacheAds;
    static CBLocation? shown;

    public static bool isImpressionVisible() => shown != null;

    public static bool hasInterstitial(CBLocation location) => cached.Contains(location);

    public static void cacheInterstitial(CBLocation location)
    {
        if (noAdToServe)
            didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdToServe);
        else
        {
            cached.Add(location);
            didCacheInterstitial?.Invoke(location);
        }
    }

    public static void showInterstitial(CBLocation location)
    {
        if (!cached.Remove(location))
            return;
        shown = location;
        didDisplayInterstitial?.Invoke(location);
        if (autoCacheAds)
            cacheInterstitial(location);
    }

    // The player's part: a click or a close on the shown ad ends the impression.
    public static void endImpression(bool clicked)
    {
        (clicked ? didClickInterstitial : didCloseInterstitial)?.Invoke(shown.Value);
        didDismissInterstitial?.Invoke(shown.Value);
        shown = null;
    }
}
