/*
 * Checks which ad network each GameAds and AdsScript call reaches by setting the stub networks'
 * ready flags and reading the Engine.events log. Each test begins with Play.Empty(), which the
 * asserts show leaves that log empty. Per network, a ready flag decides whether a call shows an ad
 * and logs it. A call that finds nothing ready logs nothing.
 */
using System;
using System.Linq;
using admob;
using Heyzap;
using StandIn;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests
{
    [Fact]
    public void ShowAdsShowsOnlyAReadyNetworkButSplashStartAppAndLeftBannerAlways()
    {
        Play.Empty();
        // Enum.GetValues lists the nine AdsType values in order of their numbers. With nothing
        // ready, only the first three show, because StartApp and the AdMob banner do not check a
        // ready flag.
        Assert.Equal(new[] { true, true, true, false, false, false, false, false, false }, Enum.GetValues<GameAds.AdsType>().Select(GameAds.ShowAds));
        Assert.Equal(new[] { "StartApp: splash", "StartApp: ad", "AdMob: banner LeftSideBanner" }, Engine.events);
        // The chained assignment sets all four ready flags to true.
        Admob.Instance().interstitialReady = Advertisement.ready = HZIncentivizedAd.available = AppLovin.ready = true;
        // The fourth type stays false even with every flag ready.
        Assert.Equal(new[] { true, true, true, false, true, true, true, true, true }, Enum.GetValues<GameAds.AdsType>().Select(GameAds.ShowAds));
        // Skip(6) drops the three events from the first pass and the same three logged again by
        // this pass, leaving the five from the networks that became ready.
        Assert.Equal(new[] { "AdMob: interstitial", "AdMob: interstitial", "Unity Ads: video", "Heyzap: interstitial", "AppLovin: interstitial" }, Engine.events.Skip(6));
    }

    [Fact]
    public void ShowArrangedAdsStopsAtTheFirstShown()
    {
        Play.Empty();
        Advertisement.ready = true;
        AppLovin.ready = true;
        // AdMob is not ready, so it is passed over. Unity Ads shows, and AppLovin is never tried
        // even though it is ready.
        GameAds.ShowArrangedAds(new[] { GameAds.AdsType.adMobAd, GameAds.AdsType.unity, GameAds.AdsType.appLovin });
        Assert.Equal(new[] { "Unity Ads: video" }, Engine.events);
    }

    [Fact]
    public void RewardedVideoTriesAdMobThenUnityAdsElseReportsAnError()
    {
        Play.Empty();
        Admob.Instance().rewardedVideoReady = true;
        Advertisement.ready = true;
        GameAds.ShowRewardedVideo();
        Assert.True(GameAds.videoAdCompleted);
        Admob.Instance().rewardedVideoReady = false;
        // With AdMob off, the call falls through to Unity Ads and still counts as completed.
        GameAds.ShowRewardedVideo();
        Assert.True(GameAds.videoAdCompleted);
        Assert.Equal(new[] { "AdMob: rewarded video", "Unity Ads: video" }, Engine.events);
        Advertisement.ready = false;
        // With neither network ready, the video is not completed and the error flag is set.
        GameAds.ShowRewardedVideo();
        Assert.False(GameAds.videoAdCompleted);
        Assert.True(GameAds.videoError);
    }

    [Fact]
    public void AdsScriptReachesTheNetworks()
    {
        Play.Empty();
        Admob.Instance().interstitialReady = true;
        Advertisement.ready = true;
        AdsScript.ShowTopLeftBanner();
        AdsScript.RemoveTopLeftBanner();
        AdsScript.ShowBackint();
        AdsScript.ShowUnity();
        // interstitialReady is still true, so this call goes to AdMob.
        AdsScript.ShowAdOnLevelCompleteOrPause();
        Assert.Equal(new[] { "AdMob: banner LeftSideBanner", "AdMob: banner removed LeftSideBanner", "AdMob: interstitial", "Unity Ads: video", "AdMob: interstitial" }, Engine.events);
    }
}
