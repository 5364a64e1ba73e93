/*
 * Checks a breakable object every 0.5 seconds. Once its hit points run out while level time
 * remains, it stops the highlight, enables the water system and tells the fire to stop; 3.5
 * seconds later it marks the level succeeded.
 */
using UnityEngine;
using System.Collections;

public class OnLifeEnd : MonoBehaviour
{
    public BreakableObject breakableObjectScript;
    public GameObject WaterSystem;
    public StopFire fireParent;
    public MaterialHighlight materialHighlightScript;


    void Start()
    {
        StartCoroutine (CheckLife ());    
    }

    IEnumerator CheckLife ()
    {
        if (breakableObjectScript.hitPoints <= 0 && GameData.Level.timeSeconds > 0)
        {
            materialHighlightScript.execution = false;
            WaterSystem.SetActive(true);
            fireParent.stopFire = true;                
            yield return new WaitForSeconds(3.5f);
            // Checking again after the wait leaves the outcome alone if the level stopped playing
            // in the meantime, e.g. it failed during those 3.5 seconds.
            if (GameData.Level.process == GameData.GamePlayProcess.playing)
            {
                GameData.Level.process = GameData.GamePlayProcess.succeeded;
            }
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(CheckLife());
        }
    }
}
