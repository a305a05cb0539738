/*
 * Hides this panel whenever the escape event fires, listening only while the panel is enabled.
 */
using UnityEngine;

public class HideableTreasureExplanation : MonoBehaviour
{
    private void OnEnable() 
    {
        GameEscape.OnEscapePressed += EscapePressed;
    }

    private void OnDisable() 
    {
        GameEscape.OnEscapePressed -= EscapePressed;
    }

    private void EscapePressed()
    {
        gameObject.SetActive(false);
    }
}
