/*
 * On Start, chooses between two object sets from saved level progress: objectsToOff are disabled
 * and objectsToOn enabled when the level condition holds, and the reverse otherwise.
 */
using UnityEngine;

public class ChangeObjectOnLevel : MonoBehaviour
{
    [Tooltip("Level number on which ObjectsToOn will be activated and ObjectsToOff will be disabled")]
    public int level = 6;
    [Tooltip("To make activation of SpecialObject permanent (it will disable the default object permanently)")]
    public bool changePermanent = true;
    public GameObject[] objectsToOff;
    public GameObject[] objectsToOn;

    void Start()
    {
        // Permanent mode fires once either saved level (Underground or City, default 1) has
        // reached level, whatever the current mode. Non-permanent mode fires only when the current
        // mode's saved level equals level exactly. E.g. with level 6 and City saved at 7,
        // permanent swaps and non-permanent does not.
        if ((PlayerPrefs.GetInt("CurrentLevel_Underground", 1) >= level && changePermanent == true) || (PlayerPrefs.GetInt("CurrentLevel_Underground", 1) == level && changePermanent == false && GameData.Level.mode == GameData.GameMode.Underground) || (PlayerPrefs.GetInt("CurrentLevel_City", 1) >= level &&changePermanent == true) || (PlayerPrefs.GetInt("CurrentLevel_City", 1) == level && changePermanent == false && GameData.Level.mode == GameData.GameMode.City))
        {
            for (int i = 0; i < objectsToOff.Length; i++)
            {
                objectsToOff[i].SetActive(false);
            }
            for (int i = 0; i < objectsToOn.Length; i++)
            {
                objectsToOn[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < objectsToOff.Length; i++)
            {
                objectsToOff[i].SetActive(true);
            }
            for (int i = 0; i < objectsToOn.Length; i++)
            {
                objectsToOn[i].SetActive(false);
            }
        }
    }
}
