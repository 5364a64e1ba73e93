/*
 * Checks that SceneIndex.Load switches scenes on the next frame and records the scene it left in
 * previous. It also checks that LoadAsync fills a bar and a percentage label before switching.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneIndexTests
{
    [Fact]
    public void LoadRecordsTheSceneItLeavesAndLoadAsyncFillsTheBarThenSwitches()
    {
        Play.Open(3);
        Engine.Frame();
        SceneIndex.Load(2);
        Assert.Equal(3, Play.Scene);
        Engine.Frame();
        Assert.Equal(2, Play.Scene);
        Assert.Equal(3, SceneIndex.previous);
        Image bar = Scenes.Add<Image>("Bar");
        Text percentage = Scenes.Label("Percentage");
        Scenes.levelSelection.StartCoroutine(SceneIndex.LoadAsync(5, bar, percentage, 5f));
        Engine.Run(0.1f);
        Assert.Equal(2, Play.Scene);
        // At 0.1 seconds the load is partway and the label shows the rounded fill, so a fill of
        // 0.23 reads "23%". By 0.3 seconds the switch is done.
        Assert.InRange(bar.fillAmount, 0.01f, 0.5f);
        Assert.Equal(Mathf.Round(bar.fillAmount * 100) + "%", percentage.text);
        Engine.Run(0.2f);
        Assert.Equal(5, Play.Scene);
        Assert.Equal(2, SceneIndex.previous);
    }
}
