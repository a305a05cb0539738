/*
 * Shows the tutorial once, on the first start: the TutorialRead key in PlayerPrefs marks it as
 * seen from then on.
 */
using UnityEngine;

public class BasicUI : MonoBehaviour
{
    [SerializeField] private TutorialUI tutorialUI;
    
    private readonly string tutorialReadName = "TutorialRead";

    private void Start()
    {
        if (!PlayerPrefs.HasKey(tutorialReadName))
        {
            tutorialUI.ShowTutorial();
            PlayerPrefs.SetInt(tutorialReadName, 1);
        }
    }
}
