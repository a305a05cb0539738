/*
 * Exposes a public method that deactivates the GameObject this component is attached to.
 */
using UnityEngine;

public class BonusAnimText : MonoBehaviour
{
    public void HideFromAnim()
    {
        gameObject.SetActive(false);
    }
}
