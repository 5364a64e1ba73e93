/*
 * Fades an AudioSource toward a target volume. SetVolumeSmoothly stores the source, target and
 * speed. UpdateVolume must then be called every frame: it lerps the volume until it is within 0.01
 * of the target, then snaps to it and stops.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    AudioSource audioSource;
    float newVolume;
    float changingSpeed;
    bool change = false;

    public void UpdateVolume()
    {
        if (change)
        {
            if (audioSource.volume < (newVolume - 0.01f) || (audioSource.volume > newVolume + 0.01f))
            {
                audioSource.volume = Mathf.Lerp(audioSource.volume, newVolume, changingSpeed * Time.deltaTime);
            }
            else
            {
                audioSource.volume = newVolume;
                change = false;
            }
        }
    }

    public void SetVolumeSmoothly(AudioSource audio, float volume, float speed)
    {
        audioSource = audio;
        newVolume = volume;
        changingSpeed = speed;
        change = true;
    }
    
}
