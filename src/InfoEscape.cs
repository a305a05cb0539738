/*
 * While this panel is enabled, a back press hides it and shows the menu object. Disabling the
 * panel removes the handler, so a hidden panel ignores later presses.
 */
using UnityEngine;

public class InfoEscape : MonoBehaviour
{
    [SerializeField] private GameObject menuObject;

    void OnEnable()
    {
        AndroidEscape.OnEscapePressed += EscapePressed;
    }

    void OnDisable()
    {
        AndroidEscape.OnEscapePressed -= EscapePressed;
    }

    void EscapePressed()
    {
        Deactivate();
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
        menuObject.SetActive(true);
    }
}
