/*
 * Every second while the level is playing, enables only the findObjects lights nearest the player
 * among lightsParent's children and disables the rest, using Measure's ordered nearest search.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLightManager : MonoBehaviour
{
    public Transform player;
    public Transform lightsParent;
    public int findObjects = 4;
    Measure measure = new Measure();

    void Start()
    {
        StartCoroutine(CheckPlayerDistance());
    }

    IEnumerator CheckPlayerDistance()
    {
        List<Transform> nearestObjects = measure.FindNearestObjects(player, lightsParent, findObjects);
        // Everything is switched off first and the nearest set back on, so each light ends the
        // pass in exactly one state.
        foreach (Transform lightObject in lightsParent)
        {
            lightObject.gameObject.SetActive(false);
        }
        foreach (Transform nearLightObject in nearestObjects)
        {
            nearLightObject.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(1);
        if (GameData.Level.process == GameData.GamePlayProcess.playing)
        {
            StartCoroutine(CheckPlayerDistance());
        }
    }
}
