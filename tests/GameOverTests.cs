/*
 * Drives the result scene, scene 5, through its outcomes and checks the prefs, labels and panels
 * it leaves behind. Each case goes through Result, which resets state through Play.Open, writes
 * the prefs the scene reads and runs one frame so the scene's start code sees them. A win reached
 * from gameplay pays the summary into CurrentCoins and may raise the unlocked level. A win reached
 * from another scene, or a loss, pays nothing. The buttons are then called directly, or by name
 * through reflection.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class GameOverTests
{
    /// <summary>
    /// previous is the scene index recorded as the one just left. Its default, 4, is the gameplay
    /// scene, and the pay and unlock cases below depend on it.
    /// </summary>
    static GameOver Result(GameData.GamePlayProcess process, int level, int unlocked, int previous = 4)
    {
        Play.Open(5, previous);
        GameData.Level.process = process;
        GameData.Summery.killed = 3;
        GameData.Summery.headshots = 2;
        PlayerPrefs.SetInt("CurrentCoins", 100);
        PlayerPrefs.SetInt("CurrentLevel_City", level);
        PlayerPrefs.SetInt("UnlockedLevel_City", unlocked);
        // The prefs must be written before this first frame, because the expected labels come from
        // values read at start.
        Engine.Frame();
        return Scenes.gameOver;
    }

    [Fact]
    public void AWinUnlocksTheNextLevelAndPaysTheSummary()
    {
        GameOver result = Result(GameData.GamePlayProcess.succeeded, 2, 2);
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockedLevel_City"));
        // With 3 kills and 2 headshots, the kill and headshot bonuses are 60 each, so the level 2
        // total is 400 + 60 + 60 = 520.
        Assert.Equal(new[] { "400", "60", "60", "520" }, new[] { result.levelBonus.text, result.killedBonus.text, result.headshotBonus.text, result.totalBonus.text });
        // Coins go from the seeded 100 to 100 + 520 = 620, both on screen and in prefs.
        Assert.Equal("620", result.currentCoins.text);
        Assert.Equal(620, PlayerPrefs.GetInt("CurrentCoins"));
        Assert.Equal(300, PlayerPrefs.GetInt("MaxScore"));
        Assert.True(Play.Saw("Leaderboard leaderboard_max_score: 300"));
        Assert.True(result.summeryPanel.activeSelf && result.missionCompleteBackground.activeSelf && result.nextButton.activeSelf);
        result.SummeryCloseButton();
        Assert.False(result.summeryPanel.activeSelf);
    }

    [Fact]
    public void OnlyTheHighestLevelFromGamePlayUnlocksAndLevelFifteenCompletesTheMode()
    {
        Result(GameData.GamePlayProcess.succeeded, 1, 2);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel_City"));
        // Level 1 pays 200 plus the same 120 from kills and headshots, giving 100 + 320 = 420. The
        // unlocked level stays 2 because level 1 is below it.
        Assert.Equal(420, PlayerPrefs.GetInt("CurrentCoins"));
        // previous 1 means the result was not reached from gameplay, so nothing is paid or
        // unlocked and the summary stays hidden.
        GameOver result = Result(GameData.GamePlayProcess.succeeded, 2, 2, previous: 1);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel_City"));
        Assert.Equal("100", result.currentCoins.text);
        Assert.False(result.summeryPanel.activeSelf);
        result = Result(GameData.GamePlayProcess.succeeded, 15, 15);
        Assert.True(result.modeCompleteBackground.activeSelf);
        Assert.False(result.missionCompleteBackground.activeSelf || result.nextButton.activeSelf);
    }

    [Fact]
    public void ALossShowsTheFailScreenWithoutNextOrCoins()
    {
        GameOver result = Result(GameData.GamePlayProcess.LifeEnd, 2, 2);
        Assert.True(result.missionFailBackground.activeSelf);
        Assert.False(result.nextButton.activeSelf || result.summeryPanel.activeSelf);
        Assert.Equal("100", result.currentCoins.text);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel_City"));
    }

    [Theory]
    [InlineData("NextButton", 2)]
    [InlineData("RestartButton", 4)]
    [InlineData("MainButton", 1)]
    public void ResultButtonsLoadTheirScenes(string button, int scene)
    {
        GameOver result = Result(GameData.GamePlayProcess.LifeEnd, 2, 2);
        typeof(GameOver).GetMethod(button).Invoke(result, null);
        // Three seconds covers any delay before the button's scene load.
        Engine.Run(3f);
        Assert.Equal(scene, Play.Scene);
    }

    [Fact]
    public void TheScoreReachesTheLeaderboard()
    {
        Play.Empty();
        new LeaderboardManager().postScore(500);
        Assert.True(Play.Saw("Leaderboard leaderboard_max_score: 500"));
    }
}
