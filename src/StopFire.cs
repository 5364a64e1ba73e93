/*
 * Puts a fire out in stages once stopFire is set. After delay seconds, particle looping is turned
 * off and the lights are disabled. After delayToStopSound more seconds, the fire audio sources
 * stop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StopFire : MonoBehaviour
{

    public List<ParticleSystem> fireParticles;
    public List<Light> fireLights;
    public float delay = 2;
    public bool stopFire;
    bool stop;
    [Separator("Sound Effect")]
    public List<AudioSource> fireAudioSource;
    public float delayToStopSound = 1;
    // Update is called once per frame
    void Update()
    {
        if (stopFire)
        {
            // stop lets the coroutine start only once, although stopFire stays true on every later
            // frame.
            if (!stop)
            {
                StartCoroutine(StopFires());
            }
            stop = true;
        }
    }

    IEnumerator StopFires()
    {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < fireParticles.Count; i++)
        {
            ParticleSystem.MainModule burningObject = fireParticles[i].main;
            // With looping off, each particle system finishes its current cycle and stops emitting
            // instead of vanishing at once.
            burningObject.loop = false;
        }
        for (int i = 0; i < fireLights.Count; i++)
        {
            fireLights[i].enabled = false;
        }
        yield return new WaitForSeconds(delayToStopSound);
        for (int i = 0; i < fireAudioSource.Count; i++)
        {
            fireAudioSource[i].Stop();
        }
    }
}
