/*
 * Static wrapper over several ad SDKs. ShowAds tries one network and reports whether it showed
 * anything, and ShowArrangedAds walks a priority list until one succeeds. ShowRewardedVideo
 * prefers an AdMob rewarded video over a Unity ad and reports through videoAdCompleted and
 * videoError. In the AdMob case, completion arrives later through the event handler registered in
 * the static constructor.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using StartApp;
using Heyzap;
using admob;

public class GameAds : MonoBehaviour
{

    public enum AdsType
    {
        startAppSplash, startAppAd, adMobLeftBanner, adMobRightBanner, adMobAd, admobRewarded, unity, heyzap, appLovin
    }

    public struct BannerType
    {
        public const string Left = "LeftSideBanner";
        public const string Right = "RightSideBanner";
    }

    public static bool videoAdCompleted = false;
    public static bool videoError;

    /// <summary>
    /// Runs once, the first time the class is used, so rewards from every AdMob rewarded video set
    /// videoAdCompleted.
    /// </summary>
    static GameAds()
    {
        Admob.Instance().rewardedVideoEventHandler += AdManager_rewardedVideoEventHandlerr;
    }

    static void AdManager_rewardedVideoEventHandlerr(string eventName, string msg)
    {
        if (eventName == AdmobEvent.onRewarded)
        {
            videoAdCompleted = true;
            Debug.Log("Player has been rewarded");
        }
        Debug.Log("Event: " + eventName);
    } 

    public static void ShowRewardedVideo()
    {
        // Both flags are cleared first so callers can poll them afterwards; on the AdMob path,
        // videoAdCompleted stays false until the onRewarded event arrives.
        videoAdCompleted = false;
        videoError = false;
        if (Admob.Instance().isRewardedVideoReady())
        {
            Admob.Instance().showRewardedVideo();
        }
        else if (Advertisement.IsReady())
        {
            Advertisement.Show();
            // The Unity path marks completion right after Show is called, without waiting for the
            // ad to end.
            videoAdCompleted = true;
        }
        else
        {
            videoError = true;
        }
    }

    public static bool ShowAds(AdsType adsType)
    {
        bool adsAvailabel = false;
        if (adsType == AdsType.startAppSplash)
        {
            StartAppWrapper.showSplash();
            adsAvailabel = true;
        }
        else if (adsType == AdsType.startAppAd)
        {
            StartAppWrapper.init();
            StartAppWrapper.loadAd();
            StartAppWrapper.showAd();
            adsAvailabel = true;
        } 
        else if (adsType == AdsType.adMobLeftBanner)
        {
            Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_LEFT, 0, BannerType.Left);
            adsAvailabel = true;
        } 
        else if (adsType == AdsType.adMobAd)
        {
            if (Admob.Instance().isInterstitialReady())
            {
                Admob.Instance().showInterstitial();
                adsAvailabel = true;
            }
        }
        else if (adsType == AdsType.admobRewarded)
        {
            if (Admob.Instance().isInterstitialReady())
            {
                Admob.Instance().showInterstitial();
                adsAvailabel = true;
            }
        }
        else if (adsType == AdsType.unity)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
                adsAvailabel = true;
            }
        }
        else if (adsType == AdsType.heyzap)
        {
            if (HZIncentivizedAd.IsAvailable())
            {
                HZInterstitialAd.Show();
                adsAvailabel = true;
            }
        }
        else if (adsType == AdsType.appLovin)
        {
			if (AppLovin.IsPreloadedInterstitialVideo ()) {
				AppLovin.ShowInterstitial ();
				adsAvailabel = true;
			}
        }
        
        // False means nothing was shown, which lets ShowArrangedAds fall through to the next type.
        return adsAvailabel;
    }

    /// <summary>
    /// E.g. for {adMobAd, unity}, the Unity ad is tried only if no AdMob interstitial was ready; an
    /// empty array shows nothing.
    /// </summary>
    public static void ShowArrangedAds(AdsType[] adsTypes)
    {
        for (int i = 0; i < adsTypes.Length; i++)
        {
            if (ShowAds(adsTypes[i]) == true)
            {
                break;
            }
        }
	}
}
