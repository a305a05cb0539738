/*
 * Renders a second camera, matched to the AR camera's field of view, into a render texture no
 * larger than maximumSideSize on either side. SetupCamera picks the size, replaces the previous
 * texture and sets the camera's target, so it must run before GetTexture. GetTexture activates the
 * object only long enough to render, then returns a Texture2D copy.
 */
using UnityEngine;

public class ScreenshotCamera : MonoBehaviour
{
    [SerializeField] private Camera arCamera;
    [SerializeField] private Camera screenshotCamera;

    [Header("Debug")]
    [SerializeField] private RenderTexture renderTexture;
    [SerializeField] private float currentScaleFactor;
    [SerializeField] private int textureWidth;
    [SerializeField] private int textureHeight;
    [SerializeField] private int maximumSideSize = 500;
    [SerializeField] private float defaultScaleFactor = .6f;
    
    public int TextureWidth { get { return textureWidth;} private set { textureWidth = value; }}
    public int TextureHeight { get { return textureHeight;} private set { textureHeight = value; }}

    public void SetupCamera()
    {
        screenshotCamera.fieldOfView = arCamera.fieldOfView;
        SetTextureSize();
        if (renderTexture != null)
        {
            Destroy(renderTexture);
        }
        renderTexture = new RenderTexture(TextureWidth, TextureHeight, 16, RenderTextureFormat.ARGB32);
        screenshotCamera.targetTexture = renderTexture;
    }

    private void SetTextureSize()
    {
        currentScaleFactor = defaultScaleFactor;

        // The factor drops by 0.05 before each try, so the first try is 0.55. For a 1080x1920
        // screen with a cap of 500, it keeps shrinking until it is near 0.25, which gives about
        // 270 by 480.
        do
        {
            currentScaleFactor -= 0.05f;

            TextureWidth = (int) (Screen.width * currentScaleFactor);
            TextureHeight = (int) (Screen.height * currentScaleFactor);
        } while (TextureWidth > maximumSideSize || TextureHeight > maximumSideSize);
    }
    
    public Texture2D GetTexture()
    {
        gameObject.SetActive(true);
        screenshotCamera.Render();
        gameObject.SetActive(false);
        
        return renderTexture.ToTexture2D();
    }
}
