using StandIn;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test begins from a fresh engine, empty PlayerPrefs and reset game state, with the scene's
// objects made as the example makes them; the test may save prefs before its first frame.
public static class Play
{
    public static void Open(int scene, int previous = 0)
    {
        GameData.Level.mode = GameData.GameMode.City;
        GameData.Level.process = GameData.GamePlayProcess.InProcess;
        GameData.Level.timeSeconds = 0;
        GameData.Summery.Reset();
        GameAds.videoAdCompleted = false;
        GameAds.videoError = false;
        SceneIndex.previous = previous;
        Scenes.Launch(scene);
    }

    // An empty scene for the scene components.
    public static void Empty()
    {
        Open(SceneIndex.store);
    }

    public static int Scene => SceneManager.GetActiveScene().buildIndex;

    public static bool Saw(string text) => Engine.events.Contains(text);
}
