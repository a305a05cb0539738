/*
 * Moves one pooled UI spark with simple ballistic motion. Init stores launch values and resets the
 * spark to its anchor origin. ControlledUpdate, called by the spawner, applies velocity, gravity
 * and horizontal drag. IsFinished reports a fall below -1000.
 */
using UnityEngine;
using UnityEngine.UI;

public class RectTransformBurstAnimator : MonoBehaviour
{
    [SerializeField] private RectTransform rectTransform;
    [SerializeField] private Image image;

    [Header("Debug")]
    [SerializeField] private Vector2 initialVelocity;
    [SerializeField] private Vector2 currentVelocity;
    [SerializeField] private float gravityY;
    [SerializeField] private float dampX;
    [SerializeField] private float rotation;

    public bool IsFinished()
    {
        return rectTransform.anchoredPosition.y < -1000;
    }

    public void Init(Vector2 initialVelocity, float gravityY, float dampX, float rotation, Color32 color)
    {
        this.initialVelocity = initialVelocity;
        this.gravityY = gravityY;
        this.dampX = dampX;
        this.rotation = rotation;
        this.image.color = color;
        ResetAnimator();
    }

    private void ResetAnimator()
    {
        currentVelocity = initialVelocity;
        rectTransform.anchoredPosition = Vector2.zero;
    }

    public void ControlledUpdate()
    {
        rectTransform.anchoredPosition += currentVelocity * Time.deltaTime;
        // The spin is a fixed angle per call, not scaled by deltaTime.
        rectTransform.Rotate(new Vector3(0, 0, rotation));
        currentVelocity.y -= gravityY * Time.deltaTime;
        // With dampX 0.5 at 60 fps, horizontal speed shrinks by about 0.8% per frame.
        currentVelocity.x *= (1 - dampX * Time.deltaTime);
    }
}
