/// <summary>
/// Game state shared by the scenes for the current run.
/// </summary>
public class GameData
{
    public enum GameMode
    {
        City, Underground
    }

    /// <summary>
    /// InProcess, running and playing are one state under three names: GamePlay sets it, Timer,
    /// SceneLightManager and OnLifeEnd read it.
    /// </summary>
    public enum GamePlayProcess
    {
        InProcess, succeeded, LifeEnd, NoBulletLeft, Timeup, running = InProcess, playing = InProcess
    }

    public class Level
    {
        public static GameMode mode;
        public static GamePlayProcess process;
        public static int timeSeconds;
    }

    /// <summary>
    /// Kills and headshots of the current level, counted by the shooter asset's damage code.
    /// </summary>
    public class Summery
    {
        public static int killed;
        public static int headshots;

        public static void Reset()
        {
            killed = 0;
            headshots = 0;
        }
    }
}
