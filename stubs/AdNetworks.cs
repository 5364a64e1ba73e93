// Stand-ins for the ad networks' SDKs: Unity Ads, StartApp, Heyzap, AdMob and AppLovin. There is no
// ad network here: nothing is ready unless a test's own call sets it ready, and each ad shown or
// removed is recorded in StandIn.Engine.events.
using StandIn;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool ready;

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show()
        {
            // Only records the call at once, with no video played and no result, unlike Unity Ads,
            // which plays a video and can report how it ended.
            Engine.Record("Unity Ads: video");
        }
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        static bool loaded;

        public static void init()
        {
        }

        public static void loadAd()
        {
            loaded = true;
        }

        public static void showSplash()
        {
            Engine.Record("StartApp: splash");
        }

        public static void showAd()
        {
            if (loaded)
            {
                Engine.Record("StartApp: ad");
            }
        }
    }
}

namespace Heyzap
{
    public static class HZIncentivizedAd
    {
        public static bool available;

        public static bool IsAvailable()
        {
            return available;
        }
    }

    public static class HZInterstitialAd
    {
        public static void Show()
        {
            Engine.Record("Heyzap: interstitial");
        }
    }
}

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public static class AdmobEvent
    {
        public const string onRewarded = "onRewarded";
    }

    public enum AdSize
    {
        Banner
    }

    public static class AdPosition
    {
        public const int TOP_LEFT = 1;
    }

    public class Admob
    {
        static readonly Admob instance = new Admob();
        public bool interstitialReady;
        public bool rewardedVideoReady;

        public event AdmobEventHandler rewardedVideoEventHandler;

        public static Admob Instance()
        {
            return instance;
        }

        public bool isInterstitialReady()
        {
            return interstitialReady;
        }

        public void showInterstitial()
        {
            Engine.Record("AdMob: interstitial");
        }

        public bool isRewardedVideoReady()
        {
            return rewardedVideoReady;
        }

        // The video is taken as watched to its end, so the reward event follows at once.
        public void showRewardedVideo()
        {
            Engine.Record("AdMob: rewarded video");
            rewardedVideoEventHandler?.Invoke(AdmobEvent.onRewarded, "");
        }

        /// <summary>
        /// Size, position and margin are ignored and only the name is recorded; the AdMob plugin
        /// uses them to place a banner on screen.
        /// </summary>
        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            Engine.Record("AdMob: banner " + instanceName);
        }

        public void removeBanner(string instanceName)
        {
            Engine.Record("AdMob: banner removed " + instanceName);
        }
    }
}

public static class AppLovin
{
    public static bool ready;

    public static bool IsPreloadedInterstitialVideo()
    {
        return ready;
    }

    public static void ShowInterstitial()
    {
        Engine.Record("AppLovin: interstitial");
    }
}
