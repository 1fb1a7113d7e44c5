/*
 * Chooses between drawing the game through a render texture and drawing straight to the screen,
 * based on the screen mode setting. Refresh sets the screen-space camera's depth and the screen
 * renderer. It then publishes the static currentTarget and cameraRect and clears the screen.
 * Finally it refreshes every RTCamera and RTCanvas so they pick up the new values.
 */
using UnityEngine;

public class RTCameraManager : MonoBehaviour
{
    public static RenderTexture currentTarget = null;

    public Camera screenSpaceCamera = null;
    public Renderer screenRenderer = null;
    public RenderTexture screenRenderTexture = null;

    public static Rect cameraRect = new Rect(0, 0, 1, 1);
    public bool IsRenderTextureEnabled
    {
        get { return GameSettings.ScreenMode != ScreenMode.Native; }
    }

    void Start()
    {
        Refresh();
    }

    [ContextMenu("Refresh")]
    public void Refresh()
    {
        if (IsRenderTextureEnabled)
        {
            screenSpaceCamera.clearFlags = CameraClearFlags.SolidColor;
            screenSpaceCamera.backgroundColor = Color.black;
            screenSpaceCamera.depth = 100;
            screenRenderer.enabled = true;

            // A non-null currentTarget tells each RTCanvas to disable its CanvasScaler.
            currentTarget = screenRenderTexture;

            cameraRect = new Rect(0, 0, 1, 1);
        }
        else
        {
            screenSpaceCamera.clearFlags = CameraClearFlags.SolidColor;
            screenSpaceCamera.backgroundColor = Color.black;
            screenSpaceCamera.depth = -100;
            screenRenderer.enabled = false;

            currentTarget = null;

            CalculateCameraRect();
        }

        GL.Clear(true, true, Color.black);
        RTCamera.RefreshAll();
        RTCanvas.RefreshAll();
    }

    /// <summary>
    /// Fits a 16:9 viewport into the window in normalized coordinates. Example: a 4:3 window gives
    /// scaleheight 1.333 / 1.778 = 0.75, so the height is 0.75, centered at y 0.125. A wider window
    /// gives a width below 1, centered horizontally.
    /// </summary>
    void CalculateCameraRect()
    {
        // First, we'll calculate the current confined game screen aspect ratio
        float targetaspect = (16.0f / 9.0f);
        float windowaspect = (float)Screen.width / Screen.height;
        float scaleheight = windowaspect / targetaspect;

        if (scaleheight < 1.0f)
        {
            cameraRect.width = 1;
            cameraRect.height = scaleheight;
            cameraRect.x = 0;
            cameraRect.y = (1.0f - scaleheight) / 2;
        }
        else
        {
            float scalewidth = 1.0f / scaleheight;

            cameraRect.width = scalewidth;
            cameraRect.height = 1;
            cameraRect.x = (1.0f - scalewidth) / 2;
            cameraRect.y = 0;
        }
    }
}
