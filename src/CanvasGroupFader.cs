/*
 * Fades a CanvasGroup's alpha linearly over fadeDuration. Once lifeTimeDuration seconds have
 * passed since the last FadeIn, or since the component first ran, it fades the group back out and
 * deactivates the object. Update drives both timers, StartFading resets the fade clock, and
 * ResetIfCompleted ends the fade and, after a fade-out, hides the object.
 */
using UnityEngine;

public class CanvasGroupFader : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField, Range(0f, 3f)]
    private float fadeDuration;
    [SerializeField, Range(0f, 10f)]
    private float lifeTimeDuration;

    private float currentFadeTime;
    private float currentLifeTime;

    private bool isFading;
    private bool isFadeIn;
    private bool stopLifeTime;

    void Update()
    {
        FadeUpdate();
        LifeTimeUpdate();
    }

    private void FadeUpdate()
    {
        if (isFading == false)
            return;

        currentFadeTime += Time.deltaTime;

        // With fadeDuration 0.5, after 0.25 s the alpha is 0.5, whether fading in or fading out.
        if (isFadeIn)
            canvasGroup.alpha = currentFadeTime / fadeDuration;
        else
            canvasGroup.alpha = 1 - currentFadeTime / fadeDuration;

        ResetIfCompleted();
    }

    private void LifeTimeUpdate()
    {
        if (stopLifeTime == true)
            return;

        currentLifeTime += Time.deltaTime;
        if(lifeTimeDuration < currentLifeTime)
        {
            FadeOut();
            stopLifeTime = true;
        }
    }

    private void ResetIfCompleted()
    {
        if (fadeDuration > currentFadeTime)
            return;

        isFading = false;

        if (isFadeIn == false)
            gameObject.SetActive(false);
    }

    public void FadeIn()
    {
        gameObject.SetActive(true);
        StartFading(true);
        // Restarting the lifetime means each FadeIn keeps the group up for a full lifeTimeDuration
        // before the automatic fade-out.
        ResetLifeTime();
    }

    private void ResetLifeTime()
    {
        stopLifeTime = false;
        currentLifeTime = 0;
    }

    private void FadeOut()
    {
        StartFading(false);
    }

    private void StartFading(bool isFadeIn)
    {
        currentFadeTime = 0;
        this.isFadeIn = isFadeIn;
        isFading = true;
    }
}
