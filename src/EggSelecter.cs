/*
 * Scrolls a row of eggs left and right and hatches the chosen one. A click changes selectedEgg,
 * clamped to the list, and starts a transition. Update plays that transition by sliding this
 * object along animationCurve until the chosen egg's recorded position sits at the origin, and the
 * arrows stay hidden until it ends. Choosing an egg stores random dragon colours through EggSaver,
 * freezes any slide and loads the Game scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class EggSelecter : MonoBehaviour
{
    [SerializeField] float transitionTime = 1f;
    [SerializeField] List<EggController> eggControllers = new List<EggController>();
    [SerializeField] AnimationCurve animationCurve;
    [SerializeField] GameObject leftArrowGo;
    [SerializeField] GameObject rightArrowGo;

    int selectedEgg;

    float currentTime;
    bool isTransitioning;
    bool isFinished;
    /// <summary>
    /// This is where the current slide starts. It is updated only when a slide finishes, and clicks
    /// are ignored mid-slide, so each slide begins where the last one ended.
    /// </summary>
    Vector3 startPosition = Vector3.zero;
    [SerializeField] MenuController menuController;

    public void ClickLeft()
    {
        if (isTransitioning) { return; }

        StartTransition();

        // Clicking left on the first egg keeps the index at 0, but a slide still runs toward the
        // same spot.
        selectedEgg -= 1;
        selectedEgg = Mathf.Clamp(selectedEgg, 0, eggControllers.Count - 1);
    }

    public void ClickRight()
    {
        if (isTransitioning) { return; }

        StartTransition();

        selectedEgg += 1;
        selectedEgg = Mathf.Clamp(selectedEgg, 0, eggControllers.Count - 1);
    }

    public void ClickThisOne()
    {
        isFinished = true;
        new EggSaver(eggControllers[selectedEgg].GetDragonBodyColors());
        ScenePreloader.LoadScene("Game");
    }

    void Update()
    {
        if (isTransitioning)
        {
            if (isFinished) { return; }

            if (currentTime < transitionTime)
            {
                currentTime += Time.deltaTime;
                float curveValue = animationCurve.Evaluate(currentTime / transitionTime);
                // Moving to the negated egg position centres that egg: an egg recorded at x = 2
                // ends with this object at x = -2.
                gameObject.transform.localPosition = Vector3.Lerp(startPosition, -GetCurrentEggPosition(), curveValue);

                if (currentTime >= transitionTime)
                {
                    startPosition = gameObject.transform.localPosition;
                    StopTransition();
                    // Resetting the clock lets the next click start a fresh slide from zero.
                    currentTime = 0;
                }
            }
        }
    }

    void StartTransition()
    {
        isTransitioning = true;

        leftArrowGo.SetActive(false);
        rightArrowGo.SetActive(false);
    }

    void StopTransition()
    {
        isTransitioning = false;
        ActivateCorrectArrowButtons();
    }

    void ActivateCorrectArrowButtons()
    {
        leftArrowGo.SetActive(true);
        rightArrowGo.SetActive(true);

        if (selectedEgg == 0)
        {
            leftArrowGo.SetActive(false);
        }
        else if (selectedEgg == eggControllers.Count - 1)
        {
            rightArrowGo.SetActive(false);
        }
    }

    Vector3 GetCurrentEggPosition()
    {
        return eggControllers[selectedEgg].GetInitialPosition();
    }

    private void OnEnable()
    {
        AndroidEscape.OnEscapePressed += EscapePressed;
    }

    private void OnDisable()
    {
        AndroidEscape.OnEscapePressed -= EscapePressed;
    }

    void EscapePressed()
    {
        menuController.PressBackFromEggSelecter();
    }
}
