/*
 * Renders the caption camera into a render texture the same size as the screenshot texture and
 * returns the result as a Texture2D. SetupCamera activates the object, replaces the texture and
 * points the camera at it. UpdateTextField changes the caption text. DrawNewTexture renders,
 * copies and deactivates the object, so SetupCamera has to run again before each later draw.
 */
using TMPro;
using UnityEngine;

public class CaptionCameraController : MonoBehaviour
{
    [SerializeField] private Camera captionCamera;
    [SerializeField] private ScreenshotCamera screenshotCamera;
    [SerializeField] private TextMeshProUGUI textField;

    [Header("Debug")]
    [SerializeField] private Texture2D drawnTexture;
    [SerializeField] private RenderTexture targetRenderTexture;
    
    public void UpdateTextField(string newText)
    {
         textField.text = newText;
    }
    
    public Texture2D DrawNewTexture()
    {
        captionCamera.Render();
        // The copy is also kept in the debug field so it can be inspected in the editor.
        drawnTexture = targetRenderTexture.ToTexture2D();
        
        // After this, the camera stays off until SetupCamera reactivates it.
        gameObject.SetActive(false);
        
        return drawnTexture;
    }

    /// <summary>
    /// A new render texture is made on every call, sized from screenshotCamera, and the previous one
    /// is destroyed.
    /// ScreenshotCamera.SetupCamera must have set those sizes first.
    /// </summary>
    public void SetupCamera()
    {
        gameObject.SetActive(true);
        CreateNewRenderTexture();
        captionCamera.targetTexture = targetRenderTexture;
        captionCamera.Render();
    }
            
    private void CreateNewRenderTexture()
    {
        if (targetRenderTexture != null)
        {
            Destroy(targetRenderTexture);
        }
        targetRenderTexture = new RenderTexture(screenshotCamera.TextureWidth, screenshotCamera.TextureHeight, 16, RenderTextureFormat.ARGB32);
        // 16-bit depth buffer, 32-bit ARGB color.
        targetRenderTexture.Create();
    }
}
