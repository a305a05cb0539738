/*
 * Pairs an audio clip with a delay that the Inspector limits to 0–10.
 */
using UnityEngine;

[System.Serializable]
public struct DelayedAudioClip
{
    public AudioClip audioClip;
    
    [Range(0f, 10f)]
    public float delay;
}
