using ralnelin;
using UnityEngine;

/// <summary>
/// Script for Button Frame Choose.
/// </summary>
public class ButtonFrameChoose : MonoBehaviour
{
    public Texture2D tagetFrameTexture;
    public Texture2D tagetFrameTextureResized;
    public AvatarFrame targetFrame;
	
    private void OnClick()
    {
        if(targetFrame != null)
        {
            // The preview frame and the frame used for the saved photo change together. With no
            // targetFrame, the click does nothing and sends no hit.
            targetFrame.UiTextureFrame.mainTexture = tagetFrameTexture;
            targetFrame.TextureFrameResized = tagetFrameTextureResized;

            //track avatar creator with a ATInternet hit when choosing border
            ATInternetManager.Instance.SetClick("Avatar creator::Choice of border");
        }
    }
}
