/*
 * Reports whether the cursor lies inside any active rect from a configured list, so a tap there
 * can be ignored.
 */
using UnityEngine;

public class UiRayBlocker : MonoBehaviour
{
    [SerializeField]
    private RectTransform[] uiTransforms;

    public bool IsUiBlockingTap()
    {
        foreach(RectTransform rectTransform in uiTransforms)
        {
            // Hidden panels never block, even if the cursor is over the area they would cover.
            if (rectTransform.gameObject.activeInHierarchy == false)
                continue;

            Vector2 localPoint = rectTransform.InverseTransformPoint(Input.mousePosition);
            if (rectTransform.rect.Contains(localPoint))
            {
                Debug.Log("Is blocking " + rectTransform.gameObject.name);
                return true;
            }
        }
        return false;
    }
}
