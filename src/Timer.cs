/*
 * Counts level time once a second into GameData.Level.timeSeconds and writes it as minutes:seconds
 * into a Text. Incrementer counts up from 0, and Decrementer counts down from a limit and switches
 * the level to Timeup when the time runs out. Both loop only while the level process is running,
 * and DivideSeconds formats the value for each. They share one isCoroutine flag, so only one runs
 * at a time on a Timer, and a second start while one is active ends at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    /// <summary>
    /// Holds a time both as numbers and as zero-padded display strings; a new instance reads
    /// 00:00:00.
    /// </summary>
    public class TimeProperties
    {
        public Integers integers = new Integers();
        public Strings strings = new Strings();

        public class Integers
        {
            public int hours = 0;
            public int minutes = 0;
            public int seconds = 0;
        }

        public class Strings
        {
            public string hours = "00";
            public string minutes = "00";
            public string seconds = "00";
            public string separater = ":";
        }
    }

    /// <summary>
    /// Cleared only after a loop ends because the process is no longer running.
    /// </summary>
    bool isCoroutine = false;

    /// <summary>
    /// To update current time when level count up
    /// </summary>
    public IEnumerator Incrementer(Text timeInfo)
    {
        if (!isCoroutine) //Adding this for avioding multiple coroutines, which don't get destroyed and lead to errors
        {
            isCoroutine = true;
            GameData.Level.timeSeconds = 0;
            TimeProperties timeData = new TimeProperties();
            // The first tick comes one second after start, and the Text is not written until then.
            yield return new WaitForSeconds(1);
            while (GameData.Level.process == GameData.GamePlayProcess.running)
            {
                GameData.Level.timeSeconds += 1;
                timeData = DivideSeconds(GameData.Level.timeSeconds);
                timeInfo.text = timeData.strings.minutes + timeData.strings.separater +
                                       timeData.strings.seconds;
                yield return new WaitForSeconds(1);

            }
            isCoroutine = false;
        }
    }

    /// <summary>
    /// To update current time when count down
    /// </summary>
    public IEnumerator Decrementer(Text timeInfo, int maxSeconds)
    {
        if (!isCoroutine) //Adding this for avioding multiple coroutines, which don't get destroyed and lead to errors
        {
            isCoroutine = true;
            GameData.Level.timeSeconds = maxSeconds;
            TimeProperties timeData = new TimeProperties();
            yield return new WaitForSeconds(1);
            while (GameData.Level.process == GameData.GamePlayProcess.running)
            {
                GameData.Level.timeSeconds -= 1;
                // After 0 the next tick reaches -1, which is clamped back to 0, and one second
                // later the process becomes Timeup if still running. With maxSeconds 3 the display
                // reads 00:02, 00:01, 00:00, 00:00, and Timeup is set about five seconds in.
                if (GameData.Level.timeSeconds < 0)
                {
                    GameData.Level.timeSeconds = 0;
                    yield return new WaitForSeconds(1);
                    if (GameData.Level.process == GameData.GamePlayProcess.running)
                        GameData.Level.process = GameData.GamePlayProcess.Timeup;
                }
                timeData = DivideSeconds(GameData.Level.timeSeconds);
                timeInfo.text = timeData.strings.minutes + timeData.strings.separater +
                                       timeData.strings.seconds;
                yield return new WaitForSeconds(1);
            }
            isCoroutine = false;
        }
    }

    /// <summary>
    /// To divide seconds into minutes and seconds
    /// </summary>
    public TimeProperties DivideSeconds(int seconds)
    {
        TimeProperties timeData = new TimeProperties();
        if (seconds >= 60)
            timeData.integers.minutes = seconds / 60;

        // Hours are filled only above 60 minutes, and minutes are not reduced by them, so 3700
        // seconds gives hours 1, minutes 61 and seconds 40.
        if (timeData.integers.minutes > 60)
            timeData.integers.hours = timeData.integers.minutes / 60;

        // Seconds come from subtracting the input from the whole minutes and flipping the sign:
        // 125 gives 2 minutes and 120 - 125 = -5, so 5, shown as 02:05.
        timeData.integers.seconds = (timeData.integers.minutes * 60) - seconds;

        if (timeData.integers.seconds < 0)
            timeData.integers.seconds *= -1;

        if (timeData.integers.hours < 10)
            timeData.strings.hours = "0" + timeData.integers.hours;
        else
            timeData.strings.hours = timeData.integers.hours.ToString();

        // Both counters display only the minutes and seconds strings; hours are formatted but not
        // shown by them.
        if (timeData.integers.minutes < 10)
            timeData.strings.minutes = "0" + timeData.integers.minutes;
        else
            timeData.strings.minutes = timeData.integers.minutes.ToString();

        if (timeData.integers.seconds < 10)
            timeData.strings.seconds = "0" + timeData.integers.seconds;
        else
            timeData.strings.seconds = timeData.integers.seconds.ToString();

        return timeData;
    }
}
