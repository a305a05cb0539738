/*
 * Fades a target-lost canvas in and out. TargetFound marks the screen active, fades it out and
 * then hides the canvas object. TargetLost works only after a first find: it waits delay seconds,
 * then fades the canvas in. Each call first stops every running coroutine, so a find during the
 * wait cancels the pending fade-in.
 */
using System.Collections;
using UnityEngine;

public class TargetLostScreen : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private GameObject canvasObject;

    private bool isActive = false;
    
    [SerializeField, Range(0, 10)] private float delay = 3f;
    [SerializeField, Range(0, 1)] private float fadeInDuration = .5f;
    [SerializeField, Range(0, 1)] private float fadeOutDuration = .2f;

    public void TargetFound()
    {
        // This flag is never cleared, so after the first find every loss shows the screen.
        isActive = true;
        
        StopAllCoroutines();
        StartCoroutine(FadeOutCavnasGroup(fadeOutDuration));
    }

    public void TargetLost()
    {
        if (!isActive)
        {
            return;
        }
        
        StopAllCoroutines();

        StartCoroutine(ShowThisAfterDelay());
    }

    private IEnumerator ShowThisAfterDelay()
    {
        yield return new WaitForSeconds(delay);

        StartCoroutine(FadeInCavnasGroup(fadeInDuration));
    }
    
    private IEnumerator FadeOutCavnasGroup(float duration)
    {
        while (canvasGroup.alpha > 0)
        {
            // Alpha falls by deltaTime over duration each frame, so a 0.2-second fade at 60 fps
            // takes about 12 frames from 1.
            canvasGroup.alpha -= (Time.deltaTime / duration);
            yield return null;
        }
        canvasObject.SetActive(false);
    }

    private IEnumerator FadeInCavnasGroup(float duration)
    {
        canvasObject.SetActive(true);
        while (canvasGroup.alpha < 1)
        {
            canvasGroup.alpha += (Time.deltaTime / duration);
            yield return null;
        }
    }
}
