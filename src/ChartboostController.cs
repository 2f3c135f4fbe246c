/*
 * Wraps Chartboost interstitial ads in one component that lasts across scenes and limits how often
 * an ad appears. Start keeps a single instance, turns on SDK auto-caching and requests a first ad.
 * ShowInterstitial, called directly or after a coroutine delay, counts every request and shows a
 * cached ad only once the count reaches intervalAd; with no cached ad it asks for one instead. SDK
 * callbacks are subscribed only while the component is enabled, and they just log.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;

public class ChartboostController : MonoBehaviour
{
    /// <summary>
    /// Set only in Start by the first instance, so Instance returns null until that Start has run.
    /// </summary>
    private static ChartboostController _Instance;
    [Tooltip("Show 1 ad once X intervals")]
    public int intervalAd;
    int counter;
    public static ChartboostController Instance
    {
        get { return _Instance; }
    }
    void Start()
    {
        // Kill duplicate Components
        if (_Instance != null && _Instance != this)
        {
            // Destroys the whole GameObject, not just this component; its OnDisable then removes
            // the handlers that OnEnable added.
            Destroy(gameObject);
            return;
        }

        if (_Instance != null)
            return;

        // Keep this singleton when changing scenes
        _Instance = this;
        DontDestroyOnLoad(this);

        ChartboostSDK.CBExternal.setAutoCacheAds(true);

        CacheInterstitial();
        // Starting at 100 lets the first ready ad show at once if intervalAd is at most 101. With
        // intervalAd 3: the first call makes counter 101 and shows, resetting it to 0; later calls
        // make 1, 2, 3 and show on the third.
        counter = 100;
    }

    void OnEnable()
    {
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;
        ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;
        ChartboostSDK.Chartboost.didClickInterstitial += didClickInterstitial;
        ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;
        ChartboostSDK.Chartboost.didDisplayInterstitial += didDisplayInterstitial;
    }

    public bool IsVisible()
    {
        return ChartboostSDK.Chartboost.isImpressionVisible();
    }

    public void CacheInterstitial()
    {
        // Requests a cache only when no ad is ready for the default location.
        if (!ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
    }

    public void ShowInterstitialDelayed(float delay)
    {
        StartCoroutine(ShowDelayed(delay));

    }
    private IEnumerator ShowDelayed(float delay)
    {
        // Waits in scaled game time; the coroutine ends early if this component is disabled or
        // destroyed.
        yield return new WaitForSeconds(delay);
        ShowInterstitial();
    }

    public void ShowInterstitial()
    {
        counter += 1;
        Debug.Log("counter " + counter);
        if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
        {
            // Calls made while no ad was cached still raise counter, so the next call with a ready
            // ad may show at once.
            if (counter >= intervalAd)
            {
                counter = 0;

                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
            }

        }
        else
        {
            CacheInterstitial();
        }

    }

    void OnDisable()
    {
        ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        ChartboostSDK.Chartboost.didDismissInterstitial -= didDismissInterstitial;
        ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitial;
        ChartboostSDK.Chartboost.didClickInterstitial -= didClickInterstitial;
        ChartboostSDK.Chartboost.didCacheInterstitial -= didCacheInterstitial;
        ChartboostSDK.Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
    }

    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
    }

    void didDismissInterstitial(CBLocation location)
    {
        Debug.Log("didDismissInterstitial: " + location);
    }

    void didCloseInterstitial(CBLocation location)
    {
        Debug.Log("didCloseInterstitial: " + location);
    }

    void didClickInterstitial(CBLocation location)
    {
        Debug.Log("didClickInterstitial: " + location);
    }

    void didCacheInterstitial(CBLocation location)
    {
        Debug.Log("didCacheInterstitial: " + location);
    }

    void didDisplayInterstitial(CBLocation location)
    {
        Debug.Log("didDisplayInterstitial: " + location);
    }
}
