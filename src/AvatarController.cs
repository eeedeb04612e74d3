/*
 * Shows a live camera preview on a UI texture, preferring a front camera and falling back to a
 * back one. On the shot button it grabs the current camera frame and flips it when the device
 * reports a video rotation. It blends the chosen frame texture over the frame when their sizes
 * match and saves the result as Avatar.png in persistent data. Start asks for camera permission
 * and starts the webcam, and Update keeps the preview rotated, binds it once the first frame
 * arrives and sets the scroll arrows. Shooting works only after that first frame, and both the
 * shot and the back button stop the camera before loading the next scene.
 */
using System.Collections;
using UnityEngine;
using ralnelin;

/// <summary>
/// Change Avatar.
/// </summary>
public class AvatarController : MonoBehaviour
{
    /// <summary>
    /// The up arrow.
    /// </summary>
    public Transform upArrow;
    /// <summary>
    /// The down arrow.
    /// </summary>
    public Transform downArrow;

    /// <summary>
    /// The dragble panel.
    /// </summary>
    public UIDraggablePanel dragblePanel;

    /// <summary>
    /// The target textture to draw.
    /// </summary>
    public UITexture  toRenderCamTexture;

    /// <summary>
    /// Current avatar frame.
    /// </summary>
    public AvatarFrame currentFrameTexture;

    /// <summary>
    /// The photo taken audio player.
    /// </summary>
    public PlayAndDestroyThemselfAudioPlayer photoTakenAudioPlayer;

    /// <summary>
    /// Local y limits of the draggable panel, used by Update to decide which scroll arrows to show.
    /// </summary>
    private float minPanelPos = 20.0f;
    private float maxPanelPos = 371.0f;

    private WebCamTexture pickedWebcamTexture;

    /// <summary>
    /// Resolution asked of the camera; the device may deliver another size, so the shot code reads
    /// width and height back from the texture.
    /// </summary>
    private int webcamRequestResWidth = 640;
    private int webcamRequestResHeight = 480;

    private bool bIsHaveCamera = false;
    /// <summary>
    /// Set by Update once the camera has delivered its first frame; OnShotPhotoClick refuses to
    /// shoot until then.
    /// </summary>
    private bool bIsAlreadyInitCam = false;
    private Texture2D test;

    private void LoadNextScene()
    {
        if (pickedWebcamTexture != null && pickedWebcamTexture.isPlaying) pickedWebcamTexture.Stop();

        // The UI texture reference is cleared before the webcam texture is destroyed, so the
        // widget is not left pointing at a destroyed texture.
        toRenderCamTexture.mainTexture = null;
        if (pickedWebcamTexture != null) Destroy(pickedWebcamTexture);
        pickedWebcamTexture = null;

        // Clearing this stops Update from touching the released camera texture during the
        // remaining frames before the scene switch.
        bIsHaveCamera = false;
        // Forces a collection and unloads assets that are no longer referenced, so the textures
        // released above are freed before the next scene loads.
        System.GC.Collect(); Resources.UnloadUnusedAssets();
        SceneLoadingManager.Instance.LoadNextScene("Room objects");
    }

    /// <summary>
    /// On press back button.
    /// </summary>
    private void OnBackButtonPress()
    {
        this.LoadNextScene();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    IEnumerator Start()
    {
        // Waits for the user's answer to the permission prompt; if it is refused, no texture is
        // made and bIsHaveCamera stays false, so Update and OnShotPhotoClick skip all camera work.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            WebCamDevice[] devices = WebCamTexture.devices;

            string cameraFrontName = string.Empty;
            string cameraBackName = string.Empty;

            // Keeps one name per facing; when several cameras share a facing, the last one listed
            // wins.
            for (int i = 0; i < devices.Length; i++)
            {
                if (devices[i].isFrontFacing)
                {
                    cameraFrontName = devices[i].name;
                }
                else
                {
                    cameraBackName = devices[i].name;
                }

                Debug.Log("DEVICE = " + devices[i].name + " = " + devices[i].isFrontFacing);
            }

            // A front camera is preferred; a back camera is used only when no front one was found.
            if (!string.IsNullOrEmpty(cameraFrontName))
            {
                //Cam Front;
                pickedWebcamTexture = new WebCamTexture(cameraFrontName, webcamRequestResWidth, webcamRequestResHeight);
                bIsHaveCamera = true;
            }
            else if (!string.IsNullOrEmpty(cameraBackName))
            {
                //Cam Back;
                pickedWebcamTexture = new WebCamTexture(cameraBackName, webcamRequestResWidth, webcamRequestResHeight);
                bIsHaveCamera = true;
            }
            else
            {
                Debug.Log("EROR there's no camera device");
            }
        }

        if (bIsHaveCamera)
        {
            pickedWebcamTexture.Play();
        }
    }


    /// <summary>
    /// Merge and Generate a Photo.
    /// </summary>
    /// <param name="col1">Col1.</param>
    /// <param name="col2">Col2.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    public Texture2D CombineTexture2D(Color[] col1, Color[] col2, int width, int height)
    {
        // Adds col2 into col1 in place, so the caller's col1 array is changed; col2 must be at
        // least as long as col1, and col1 must hold width*height colours for SetPixels.
        for (int i = 0; i < col1.Length; i++)
        {
            col1[i] += col2[i];
        }

        var combinedTexture = new Texture2D(width, height);
        combinedTexture.SetPixels(col1);
        combinedTexture.Apply();
        return combinedTexture;
    }

    /// <summary>
    /// Merge pic.
    /// </summary>
    private Texture2D CombineTexturesOverlay(Texture2D Background, Texture2D Overlay)
    {
        Texture2D blendedTexture = new Texture2D(Background.width, Background.height, TextureFormat.ARGB32, false);
        // Centres the overlay using integer halves: a 640x480 background with a 600x400 overlay
        // gives offset (20, 40). When the sizes match, as OnShotPhotoClick requires, the offset is
        // (0, 0).
        Vector2 offset = new Vector2((blendedTexture.width - Overlay.width) / 2, (blendedTexture.height - Overlay.height) / 2);

        blendedTexture.SetPixels(Background.GetPixels());

        //in usage assuming no rotation on the overlay
        for (int y = 0; y < Overlay.height; y++)
        {
            for (int x = 0; x < Overlay.width; x++)
            {
                // The whole overlay colour, alpha included, is scaled by alpha, so the old pixel
                // keeps 1 minus alpha squared; with alpha 0.5, newColor is half its RGB with alpha
                // 0.25 and oldColor is scaled by 0.75.
                Color newColor = Overlay.GetPixel(x, y) * Overlay.GetPixel(x, y).a;
                Color oldColor = blendedTexture.GetPixel((int)(x + offset.x), (int)(y + offset.y)) * (1 - (newColor).a);

                blendedTexture.SetPixel((int)(x + offset.x), (int)(y + offset.y), oldColor + newColor);
            }
        }

        return blendedTexture;
    }

    /// <summary>
    /// On press shot photo button.
    /// </summary>
    public void OnShotPhotoClick()
    {
        if (!bIsHaveCamera || bIsAlreadyInitCam == false) return;

        Debug.Log("Shot");

        // Copies the current camera frame into an ARGB32 texture sized to what the camera actually
        // delivers.
        Texture2D updatedCameraImage = new Texture2D(pickedWebcamTexture.width, pickedWebcamTexture.height, TextureFormat.ARGB32, false);
        Debug.Log("WIDTH and HEIGHT = " + pickedWebcamTexture.width + " / " + pickedWebcamTexture.height);
        Debug.Log(pickedWebcamTexture.GetPixels().Length);
        updatedCameraImage.SetPixels(pickedWebcamTexture.GetPixels());

        //Xoay lại chính xác của camera khi Android update bị lỗi
        if (pickedWebcamTexture.videoRotationAngle != 0)
        {
            int offset = 0;
            int max = updatedCameraImage.height * updatedCameraImage.width;
            Color[] orgPixel = updatedCameraImage.GetPixels();
            Color[] newPixel = new Color[max];

            // Any non-zero angle is handled the same way: the pixel array is fully reversed, which
            // turns the image 180 degrees. For 2x2 (max 4), i=1 reads indices 3 then 2 and i=2
            // reads 1 then 0.
            for (int i = 1; i <= updatedCameraImage.height; i++)
            {
                for (int j = updatedCameraImage.width - 1; j >= 0; j--)
                {
                    int index = max - updatedCameraImage.width * i + j;

                    newPixel[offset++] = orgPixel[index];
                }
            }

            updatedCameraImage.SetPixels(newPixel);
            orgPixel = null;
            newPixel = null;
            System.GC.Collect();
        }

        Texture2D finalPhoto;
        // The frame is blended only when its resized texture exactly matches the camera image
        // size; otherwise the photo is saved without a frame.
        if (updatedCameraImage.width == this.currentFrameTexture.TextureFrameResized.width && updatedCameraImage.height == this.currentFrameTexture.TextureFrameResized.height)
        {
            //nếu như kích thước avatar = kích thước hung & wedth của khung;
            finalPhoto = CombineTexturesOverlay(updatedCameraImage, this.currentFrameTexture.TextureFrameResized);
            //Tăng Filter len nhằm tránh lỗi Răng cưa
            finalPhoto.filterMode = FilterMode.Trilinear;
        }
        else finalPhoto = updatedCameraImage;

        byte[] encodedFinalPhoto = finalPhoto.EncodeToPNG();
        Debug.Log("Write Path = " + System.IO.Path.Combine(Application.persistentDataPath, "Avatar.png"));
        // Writes to the same persistent-data path that AvatarPicLoader reads back, replacing any
        // earlier avatar.
        System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.persistentDataPath, "Avatar.png"), encodedFinalPhoto);
        encodedFinalPhoto = null;

        // Both textures are freed once encoded, since only the PNG bytes are kept on disk.
        if (updatedCameraImage != null) Destroy(updatedCameraImage);
        updatedCameraImage = null;

        if (finalPhoto != null) Destroy(finalPhoto);
        finalPhoto = null;

        //Play photo taken audio.
        this.photoTakenAudioPlayer.Spawn();

        //Play Cheering At final interact.
        AvatarCheering.Spawn();

        ATInternetManager.Instance.SetClick("Avatar creator::Photo");

        LoadNextScene();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        #region Handle Rendered Texture
        if (bIsHaveCamera)
        {
            // Xoay camera, tránh lỗi xoay trên các dòng máy khác nhau
            Vector3 rotation = toRenderCamTexture.cachedTransform.localEulerAngles;
            // Every frame the preview's z rotation follows the camera's reported angle, while its
            // x and y angles are kept.
            rotation = new Vector3(rotation.x, rotation.y, pickedWebcamTexture.videoRotationAngle);
            toRenderCamTexture.cachedTransform.localEulerAngles = rotation;

            // The preview is bound only once, on the first frame the camera actually updates, and
            // this also unlocks shooting.
            if (!bIsAlreadyInitCam && pickedWebcamTexture.didUpdateThisFrame)
            {
                toRenderCamTexture.mainTexture = pickedWebcamTexture;
                bIsAlreadyInitCam = true;
            }
        }
        #endregion Handle Rendered Texture

        //Handle Arrow
        if (!dragblePanel.disableDragIfFits)
        {
            // With a 1-unit tolerance: at y >= 370 only the up arrow shows, at y <= 21 only the
            // down arrow, otherwise both. Nothing changes while disableDragIfFits is set.
            if (dragblePanel.panel.cachedTransform.localPosition.y + 1.0f >= maxPanelPos)
            {
                upArrow.gameObject.SetActive(true);
                downArrow.gameObject.SetActive(false);
            }
            else if (dragblePanel.panel.cachedTransform.localPosition.y - 1.0f <= minPanelPos)
            {
                upArrow.gameObject.SetActive(false);
                downArrow.gameObject.SetActive(true);
            }
            else
            {
                upArrow.gameObject.SetActive(true);
                downArrow.gameObject.SetActive(true);
            }
        }
    }
}
