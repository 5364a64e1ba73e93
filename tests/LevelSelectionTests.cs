/*
 * Exercises the level selection scene, scene 2: marking a level, gating Next by the unlocked
 * level, saving the choice, and unlocking levels through a watched video. EffectsOn counts the
 * children under the second child of a level's button. That count is 1 while the level is marked
 * and 0 otherwise. Each video unlock adds one level, up to fifteen, after which the unlock button
 * hides.
 */
using admob;
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LevelSelectionTests
{
    static int EffectsOn(int level)
    {
        return Scenes.levelSelection.LevelParent.GetChild(level - 1).GetChild(1).childCount;
    }

    [Fact]
    public void PickingALevelMarksItAndNextSavesItForTheMode()
    {
        Play.Open(2, previous: 5);
        PlayerPrefs.SetInt("UnlockedLevel_City", 3);
        Admob.Instance().interstitialReady = true;
        Engine.Frame();
        LevelSelection levels = Scenes.levelSelection;
        Assert.True(levels.loadingPanel.activeSelf);
        Assert.False(levels.nextButton.activeSelf);
        // Coming from the result scene, the interstitial shows within 1.1 seconds.
        Engine.Run(1.1f);
        Assert.True(Play.Saw("AdMob: interstitial"));
        levels.LevelButton(2);
        Engine.Frame();
        levels.LevelButton(3);
        Engine.Frame();
        Assert.Equal(0, EffectsOn(2));
        Assert.Equal(1, EffectsOn(3));
        Assert.True(levels.nextButton.activeSelf);
        Assert.False(levels.lockImage.activeSelf);
        // Level 4 is above the 3 unlocked levels, so the lock shows and Next hides.
        levels.LevelButton(4);
        Assert.False(levels.nextButton.activeSelf);
        Assert.True(levels.lockImage.activeSelf);
        levels.LevelButton(3);
        levels.NextButton();
        Engine.Frame();
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel_City"));
        Assert.Equal(3, Play.Scene);
    }

    [Fact]
    public void BackLoadsTheMenu()
    {
        Play.Open(2);
        Engine.Frame();
        LevelSelection levels = Scenes.levelSelection;
        levels.BackButton();
        Engine.Frame();
        Assert.Equal(1, Play.Scene);
    }

    [Fact]
    public void AWatchedVideoUnlocksOneLevelAndNoVideoSaysSorry()
    {
        Play.Open(2);
        Engine.Frame();
        LevelSelection levels = Scenes.levelSelection;
        Admob.Instance().rewardedVideoReady = true;
        levels.UnlockLevelButton();
        // With empty prefs, the first unlock brings UnlockedLevel_City to 2 and sets the heading
        // to "Congratulations".
        Engine.Run(1.1f);
        Assert.True(Play.Saw("AdMob: rewarded video"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel_City"));
        Assert.Equal("Congratulations", levels.notificationHeadingText.text);
        Assert.True(levels.notificationPanel.activeSelf);
        Admob.Instance().rewardedVideoReady = false;
        levels.UnlockLevelButton();
        // With no video ready, the heading reads "Sorry" and the unlocked level stays 2.
        Engine.Run(1.1f);
        Assert.Equal("Sorry", levels.notificationHeadingText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel_City"));
    }

    [Fact]
    public void TheUnlockButtonHidesAtFifteenLevels()
    {
        Play.Open(2);
        PlayerPrefs.SetInt("UnlockedLevel_City", 14);
        Engine.Frame();
        LevelSelection levels = Scenes.levelSelection;
        Assert.True(levels.levelUnlockButton.activeSelf);
        // A ready Unity Ads video also pays for the unlock, taking 14 to 15.
        Advertisement.ready = true;
        levels.UnlockLevelButton();
        Engine.Run(1.1f);
        Assert.Equal(15, PlayerPrefs.GetInt("UnlockedLevel_City"));
        Assert.False(levels.levelUnlockButton.activeSelf);
    }
}
