// Stand-ins for the three ad networks: Chartboost, AppLovin and Unity Ads. An ad is ready once it has
// been cached or loaded; showing it prints a line, uses it up and raises the network's own callbacks
// in its order (display, reward for a rewarded one, close). AppLovin sends its event strings with
// SendMessage to the object named in SetUnityAdListener. Unity Ads loads its next ad by itself.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
        public override string ToString() => "Default";
    }

    public static class Chartboost
    {
        static bool autoCache, interstitialCached, rewardedCached;

        public static event Action<CBLocation> willDisplayVideo, didDismissInterstitial, didCloseInterstitial, didCloseRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void setAutoCacheAds(bool autoCacheAds) => autoCache = autoCacheAds;
        public static void cacheInterstitial(CBLocation location) => interstitialCached = true;
        public static void cacheRewardedVideo(CBLocation location) => rewardedCached = true;
        public static bool hasInterstitial(CBLocation location) => interstitialCached;
        public static bool hasRewardedVideo(CBLocation location) => rewardedCached;

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitialCached)
            {
                return;
            }
            Console.WriteLine("Chartboost: interstitial shown");
            interstitialCached = autoCache;
            didDismissInterstitial?.Invoke(location);
            didCloseInterstitial?.Invoke(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!rewardedCached)
            {
                return;
            }
            Console.WriteLine("Chartboost: rewarded video shown");
            rewardedCached = autoCache;
            willDisplayVideo?.Invoke(location);
            // The reward is always 1 here. Chartboost passes the reward amount that is configured
            // for it.
            didCompleteRewardedVideo?.Invoke(location, 1);
            didCloseRewardedVideo?.Invoke(location);
        }
    }
}

public static class AppLovin
{
    static string listener;
    static bool interstitialLoaded, rewardedLoaded;

    /// <summary>
    /// Does nothing in this stub. AppLovin's plugin stores the SDK key here.
    /// </summary>
    public static void SetSdkKey(string sdkKey) { }
    public static void InitializeSdk() { }
    public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;
    public static void PreloadInterstitial() => interstitialLoaded = true;
    public static void LoadRewardedInterstitial(string zoneId) => rewardedLoaded = true;
    public static bool HasPreloadedInterstitial() => interstitialLoaded;
    public static bool IsIncentInterstitialReady() => rewardedLoaded;

    public static void ShowInterstitial()
    {
        if (interstitialLoaded)
        {
            Console.WriteLine("AppLovin: interstitial shown");
            interstitialLoaded = false;
            Send("DISPLAYEDINTER", "HIDDENINTER");
        }
    }

    public static void ShowRewardedInterstitial()
    {
        if (rewardedLoaded)
        {
            Console.WriteLine("AppLovin: rewarded video shown");
            rewardedLoaded = false;
            Send("VIDEOBEGAN", "REWARDAPPROVEDINFO", "VIDEOSTOPPED", "HIDDENREWARDED");
        }
    }

    static void Send(params string[] events)
    {
        foreach (var ev in events)
        {
            GameObject.Find(listener)?.SendMessage("onAppLovinEventReceived", ev);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>
        /// Always true in this stub, even before anything loads. Unity Ads returns whether the
        /// placement has an ad ready.
        /// </summary>
        public static bool IsReady(string placementId = null) => true;

        public static void Show() => Console.WriteLine("Unity Ads: interstitial shown");

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Unity Ads: " + placementId + " shown");
            // Reports Finished at once. Unity Ads calls back only after the ad closes, and can
            // report Skipped or Failed.
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
