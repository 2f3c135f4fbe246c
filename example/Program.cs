// The engine's part: puts ChartboostController on a game object and calls it as a game would.
using System;
using System.Threading;
using ChartboostSDK;
using UnityEngine;

new GameObject().AddComponent<ChartboostController>().intervalAd = 3;
new GameObject().AddComponent<ChartboostController>();
var ads = ChartboostController.Instance;

ads.ShowInterstitial();
Console.WriteLine("IsVisible: " + ads.IsVisible());
Chartboost.endImpression(false);
Console.WriteLine("IsVisible: " + ads.IsVisible());
for (var i = 0; i < 3; i++)
    ads.ShowInterstitial();
Chartboost.endImpression(true);

ads.CacheInterstitial();
Chartboost.noAdToServe = true;
for (var i = 0; i < 4; i++)
    ads.ShowInterstitial();

ads.ShowInterstitialDelayed(0.5f);
Console.WriteLine("waiting 0.5 s for the delayed request");
Thread.Sleep(1000);
