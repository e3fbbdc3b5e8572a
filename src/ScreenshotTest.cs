/*
 * Wires a button that captures a screenshot through ScreenshotManager, shows it in an Image and
 * opens the native share sheet for it with NatShare.
 */
using MQ.Managers;
using NatShareU;
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotTest : MonoBehaviour
{
    [SerializeField]
    private Button shareButton;

    [SerializeField]
    private Image screenshotImage;

    [SerializeField]
    private ScreenshotManager screenshotManager;

    private void Start()
    {
        shareButton.onClick.AddListener(onShareButtonClick);
    }

    private void onShareButtonClick()
    {
        Texture2D screenshotTexture = screenshotManager.TakeScreenshot();

        // The sprite spans the whole texture with its pivot at the centre. A new sprite is created
        // on every click.
        screenshotImage.sprite = Sprite.Create(screenshotTexture, new Rect(0, 0, screenshotTexture.width, screenshotTexture.height), new Vector2(0.5f, 0.5f));

        NatShare.Share(screenshotTexture, "Share image");
    }
}
