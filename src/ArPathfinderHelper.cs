/*
 * When the object is enabled, an already enabled AnimalAIControl on the same object is switched
 * off and switched back on one frame later by a coroutine. If it was disabled, it is left alone.
 */
using MalbersAnimations;
using System.Collections;
using UnityEngine;

public class ArPathfinderHelper : MonoBehaviour
{
    AnimalAIControl pathfinderScript;
    public AnimalAIControl PathfinderScript { 
        // Looks up the component lazily on first access and caches it. A value assigned through
        // the setter replaces the cached one.
        get 
        {
            if(pathfinderScript == null)
            {
                pathfinderScript = GetComponent<AnimalAIControl>();
            }
            return pathfinderScript; 
        } 
        set => pathfinderScript = value; 
    }

    private void OnEnable()
    {
        if (PathfinderScript.enabled)
        {
            PathfinderScript.enabled = false;
            StartCoroutine(ReEnablePathfinder());
        }
    }

    IEnumerator ReEnablePathfinder()
    {
        // Yielding null waits exactly one frame before re-enabling.
        yield return null;
        PathfinderScript.enabled = true;
    }
}
