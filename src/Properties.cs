/*
 * Serializable class wrapping a private struct with static name and default-value fields.
 */
using UnityEngine;

[System.Serializable]
public class Properties
{
    [System.Serializable]
    private struct GamePrefs
    {
        public static string name = string.Empty;
        public static int defaultValue = 0;
    }
}
