/*
 * Plays the pirouette clip as a one-shot on the linked AudioSource, so repeated calls can overlap.
 */
using UnityEngine;

public class DragonSoundController : MonoBehaviour
{
    [SerializeField] private AudioClip pirouetteSound;
    [SerializeField] private AudioSource audioSource;

    public void PlayPirouetteSound()
    {
        audioSource.PlayOneShot(pirouetteSound);
    }
}
