/*
 * Static calls the scenes use for ads: each show passes one fixed type to GameAds.ShowAds, the
 * banner's removal goes straight to AdMob, and the level-complete or pause call gives
 * ShowArrangedAds an AdMob-then-Unity list.
 */
using UnityEngine;
using admob;

/// <summary>
/// The ads that the scenes ask for, shown through GameAds.
/// </summary>
public class AdsScript : MonoBehaviour
{
    public static void ShowTopLeftBanner()
    {
        GameAds.ShowAds(GameAds.AdsType.adMobLeftBanner);
    }

    public static void RemoveTopLeftBanner()
    {
        Admob.Instance().removeBanner(GameAds.BannerType.Left);
    }

    public static void ShowBackint()
    {
        GameAds.ShowAds(GameAds.AdsType.adMobAd);
    }

    public static void ShowUnity()
    {
        GameAds.ShowAds(GameAds.AdsType.unity);
    }

    public static void ShowAdOnLevelCompleteOrPause()
    {
        GameAds.AdsType[] adTypes = { GameAds.AdsType.adMobAd, GameAds.AdsType.unity };
        GameAds.ShowArrangedAds(adTypes);
    }
}
