/*
 * xUnit tests drive ChartboostController through the stub SDK and check it by counting lines
 * written to the console. Each test first calls NewController, which destroys the previous
 * singleton's object, resets the stub's static state and redirects Console output into this
 * instance's StringWriter before creating a controller with intervalAd 3. Assertions count exact
 * lines such as "didCacheInterstitial: Default", so they depend on the controller logging SDK
 * events in that form.
 */
using System;
using System.IO;
using System.Threading;
using ChartboostSDK;
using UnityEngine;
using Xunit;

// The singleton is static, so each test destroys the last controller and starts a new one.
public class ChartboostControllerTests
{
    const string Cached = "didCacheInterstitial: Default", Displayed = "didDisplayInterstitial: Default";
    readonly StringWriter log = new StringWriter();

    ChartboostController NewController()
    {
        // Destroying the old object makes its controller compare equal to null under the stub's ==
        // and runs OnDisable on its components.
        if (ChartboostController.Instance != null)
            MonoBehaviour.Destroy(ChartboostController.Instance.gameObject);
        Chartboost.noAdToServe = false;
        Chartboost.cached.Clear();
        CBExternal.setAutoCacheAds(false);
        // Console.SetOut is process-wide, so every later write, including writes from coroutine
        // threads, lands in this test's log.
        Console.SetOut(log);
        var controller = new GameObject().AddComponent<ChartboostController>();
        controller.intervalAd = 3;
        return controller;
    }

    /// <summary>
    /// Splitting on the line plus a newline gives one more piece than there are matches, so two
    /// matches yield three pieces and a count of 2.
    /// </summary>
    int Logged(string line) => log.ToString().Split(line + Environment.NewLine).Length - 1;

    [Fact]
    public void FirstControllerStaysTheOnlyInstanceAndCachesAnAd()
    {
        var first = NewController();
        var second = new GameObject().AddComponent<ChartboostController>();
        Assert.Same(first, ChartboostController.Instance);
        Assert.True(second == null);
        Chartboost.showInterstitial(CBLocation.Default);
        Assert.Equal(2, Logged(Cached));
    }

    [Fact]
    public void ShowsAtFirstRequestThenOnceEveryIntervalAdRequests()
    {
        var controller = NewController();
        // With intervalAd 3, the asserts expect the first request to show, the next two not to,
        // and the fourth to show.
        foreach (var shown in new[] { 1, 1, 1, 2 })
        {
            controller.ShowInterstitial();
            Assert.Equal(shown, Logged(Displayed));
        }
        // With the cache emptied, the asserts expect the next request to leave an ad cached
        // without displaying it.
        Chartboost.cached.Clear();
        controller.ShowInterstitial();
        Assert.True(Chartboost.hasInterstitial(CBLocation.Default));
        controller.ShowInterstitial();
        Assert.Equal(2, Logged(Displayed));
        controller.ShowInterstitial();
        Assert.Equal(3, Logged(Displayed));
    }

    [Fact]
    public void DelayedShowWaitsOutTheDelay()
    {
        NewController().ShowInterstitialDelayed(0.5f);
        Thread.Sleep(200);
        Assert.Equal(0, Logged(Displayed));
        Thread.Sleep(1000);
        Assert.Equal(1, Logged(Displayed));
    }

    [Fact]
    public void CachesOnlyWhenNothingIsCached()
    {
        var controller = NewController();
        controller.CacheInterstitial();
        Assert.Equal(1, Logged(Cached));
        Chartboost.cached.Clear();
        controller.CacheInterstitial();
        Assert.Equal(2, Logged(Cached));
    }

    [Fact]
    public void VisibleUntilThePlayerClosesTheAd()
    {
        var controller = NewController();
        controller.ShowInterstitial();
        Assert.True(controller.IsVisible());
        Chartboost.endImpression(false);
        Assert.False(controller.IsVisible());
    }

    [Fact]
    public void LogsEachSdkEvent()
    {
        NewController();
        Chartboost.showInterstitial(CBLocation.Default);
        Chartboost.endImpression(true);
        Chartboost.showInterstitial(CBLocation.Default);
        Chartboost.endImpression(false);
        Chartboost.noAdToServe = true;
        Chartboost.cacheInterstitial(CBLocation.Default);
        foreach (var sdkEvent in new[] { "Cache", "Display", "Click", "Close", "Dismiss" })
            Assert.Contains("did" + sdkEvent + "Interstitial: Default", log.ToString());
        Assert.Contains("didFailToLoadInterstitial: NoAdToServe at location Default", log.ToString());
    }
}
