/*
 * Holds the frame artwork on this object's UITexture plus a resized texture that AvatarController
 * blends over photos; ButtonFrameChoose sets both when a frame is picked.
 */
using UnityEngine;

/// <summary>
/// Avatar Texture Frame.
/// </summary>
public class AvatarFrame : MonoBehaviour
{
    [SerializeField] private Texture2D textureFrameResized;
    private UITexture uiTextureFrame;

    private void Awake()
    {
        uiTextureFrame = GetComponent<UITexture>();
    }

    #region Getter/Setter
    public Texture2D TextureFrameResized
    {
        get
        {
            return textureFrameResized;
        }
        set
        {
            textureFrameResized = value;
        }
    }

    public UITexture UiTextureFrame
    {
        get
        {
            return uiTextureFrame;
        }
        set
        {
            uiTextureFrame = value;
        }
    }
    #endregion
}
