/*
 * Shows a hearts particle effect for clickCooldown seconds. ShowHearts passes the camera's roll to
 * the material, activates the effect and starts the timer, and Update hides the effect once the
 * timer exceeds clickCooldown.
 */
using UnityEngine;

public class HeartsController : MonoBehaviour
{
    [SerializeField] private GameObject heartsGO;
    [SerializeField] private ParticleSystemRenderer heartsRenderer;
    [SerializeField, Range(0f,3f)] private float clickCooldown;

    private float currentCooldown;
    private bool canShowHearts = true;

    public void ShowHearts()
    {
        float camZAngle = Camera.main.transform.eulerAngles.z;

        // Converts the camera's z rotation to radians for the "_Angle" shader property, so 90
        // degrees becomes about 1.571.
        heartsRenderer.material.SetFloat("_Angle", Mathf.Deg2Rad * camZAngle);

        heartsGO.SetActive(true);
        // ShowHearts does not check canShowHearts, so calling it again restarts the timer and
        // extends the display.
        canShowHearts = false;
        currentCooldown = 0f;
    }

    void Update()
    {
        if (canShowHearts)
            return;

        currentCooldown += Time.deltaTime;

        if (currentCooldown > clickCooldown)
        {
            canShowHearts = true;
            heartsGO.SetActive(false);
        }
    }
}
