/*
 * Hands back a capture of the current screen as a texture.
 */
using UnityEngine;

namespace MQ.Managers;

public class ScreenshotManager : MonoBehaviour
{
    public Texture2D TakeScreenshot()
    {
        return ScreenCapture.CaptureScreenshotAsTexture();
    }
}
