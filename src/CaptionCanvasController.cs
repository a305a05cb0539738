/*
 * Shows a caption panel; approving copies the input field's text to the caption camera controller
 * and sets UseCaption, while cancelling hides the panel and clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaptionCanvasController : MonoBehaviour
{
    /// <summary>
    /// Only Approve sets this true; it stays true until Cancel or ResetUseCaption clears it.
    /// </summary>
    public bool UseCaption { get; private set; }

    [SerializeField]
    private CaptionCameraController captionCameraController;
    [SerializeField]
    private InputField inputField;

    public void Activate() => gameObject.SetActive(true);
    public void ResetUseCaption() => UseCaption = false;
    public void Cancel()
    {
        gameObject.SetActive(false);
        UseCaption = false;
    }
    public void Approve()
    {
        captionCameraController.UpdateTextField(inputField.text);
        UseCaption = true;
        gameObject.SetActive(false);
    }
}
