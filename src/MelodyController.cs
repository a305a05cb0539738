/*
 * Crossfades background music between a default melody and a hunt melody, driven by
 * HuntController's start-hunt and withdraw-reward events. Each switch fades the volume down, swaps
 * the clip and fades back up to maximumVolume.
 */
using System.Collections;
using UnityEngine;

public class MelodyController : MonoBehaviour
{
    public static MelodyController instance;

    [SerializeField] AudioClip huntMelody;
    [SerializeField] AudioClip defaultMelody;
    [SerializeField] AudioSource audioSource;
    [SerializeField][Range(0f, 1f)] float maximumVolume;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        HuntController.OnStartHunt += SwitchToHuntMelody;
        HuntController.OnWithdrawReward += SwitchToDefaultMelody;
    }

    void OnDestroy()
    {
        HuntController.OnStartHunt -= SwitchToHuntMelody;
        HuntController.OnWithdrawReward -= SwitchToDefaultMelody;
    }

    void SwitchToHuntMelody(float goldToAdd)
    {
        // Stopping any running fade first lets the new switch start from the current volume, so
        // two fades never change it at once.
        StopAllCoroutines();
        StartCoroutine(SwitchMelodyAsync(huntMelody));
    }

    void SwitchToDefaultMelody()
    {
        StopAllCoroutines();
        StartCoroutine(SwitchMelodyAsync(defaultMelody));
    }

    IEnumerator SwitchMelodyAsync(AudioClip newMelody)
    {
        while (0f < audioSource.volume)
        {
            // Volume changes by one unit per second, so fading out from 0.5 takes about half a
            // second.
            audioSource.volume -= Time.deltaTime;
            yield return null;
        }

        audioSource.clip = newMelody;
        audioSource.Play();

        while (audioSource.volume < maximumVolume)
        {
            audioSource.volume += Time.deltaTime;
            yield return null;
        }

        // Setting the volume exactly removes any overshoot from the last frame's step.
        audioSource.volume = maximumVolume;
    }
}
