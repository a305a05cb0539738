/*
 * Shows a fill level by sliding a child bar horizontally inside a mask. A value ratio is mapped to
 * an x offset between minus the bar width (empty) and 0 (full).
 */
using UnityEngine;

public class MaskedBar : MonoBehaviour
{
    [SerializeField]
    private GameObject movableBar;

    private float barWidth = 0;

    public void UpdateBarPosition(float currentValue, float defaultValue)
    {
        // currentValue divided by defaultValue gives the fill fraction. Mathf.Lerp clamps it to
        // [0, 1], so values outside the range pin the bar at empty or full.
        var onePercentOfSize = currentValue / defaultValue;
        var targetPosition = movableBar.transform.localPosition;

        // With a width of 200 and a value of 30 out of 100, x = -140.
        targetPosition.x = Mathf.Lerp(-GetBarWidth(), 0, onePercentOfSize);

        movableBar.transform.localPosition = targetPosition;
    }

    private float GetBarWidth()
    {
        // The width is cached after the first non-zero read. While the rect reports 0 width, it is
        // read again on every call.
        if(barWidth == 0)
        {
            barWidth = movableBar.GetComponent<RectTransform>().rect.width;
        }
        return barWidth;
    }


}
