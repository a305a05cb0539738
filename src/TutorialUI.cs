/*
 * Steps through a list of tutorial pages one at a time, showing a progress count and hiding the
 * basic UI until the last page is passed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TutorialUI : MonoBehaviour
{
    [SerializeField] GameObject basicUI;
    [SerializeField] List<GameObject> tutorialParts = new List<GameObject>();
    [SerializeField] TextMeshProUGUI progressText;

    int currentTutorialPart;

    public void ShowTutorial()
    {
        gameObject.SetActive(true);

        currentTutorialPart = 0;
        ShowTutorialPart();
        basicUI.SetActive(false);
    }

    public void ShowNextTutorialPartOrHide()
    {
        // Advancing past the last page closes the tutorial instead of showing a page.
        currentTutorialPart++;

        if (currentTutorialPart < tutorialParts.Count)
        {
            ShowTutorialPart();
        }
        else
        {
            HideTutorial();
        }
    }

    void ShowTutorialPart()
    {
        for (int i = 0; i < tutorialParts.Count; i++)
        {
            if (i == currentTutorialPart)
            {
                tutorialParts[i].gameObject.SetActive(true);
            }
            else
            {
                tutorialParts[i].gameObject.SetActive(false);
            }
        }

        // The count starts from 1 for display, so the first of four pages reads 1/4.
        progressText.text = (currentTutorialPart + 1).ToString() + "/" + tutorialParts.Count.ToString();
    }

    void HideTutorial()
    {
        gameObject.SetActive(false);
        basicUI.SetActive(true);
    }

    void OnDisable()
    {
        // Restores the basic UI whenever this object is disabled, including when something other
        // than HideTutorial disables it.
        basicUI.SetActive(true);
    }
}
