/*
 * Loads Avatar.png from persistent data, as saved by AvatarController, into this object's
 * UITexture at start. If the file can't be read, it calls OnAvatarNotFound once and destroys its
 * own game object at once.
 */
using UnityEngine;
using System.IO;
using System;

/// <summary>
/// Avatar Picture Loader.
/// </summary>
public class AvatarPicLoader : MonoBehaviour
{
    public Action OnAvatarNotFound;
    private string loadURL;	
	private void Start()
    {
        loadURL = Path.Combine(Application.persistentDataPath, "Avatar.png");
        Debug.Log("Loaded URL = " + loadURL);
        byte[] data = null;
        try
        {
            data = File.ReadAllBytes(loadURL);
        }
        catch(System.IO.FileNotFoundException fNotFoundException)
        {
            // FileNotFoundException is caught first because it derives from IOException; every
            // read failure leaves data null and takes the not-found path.
            Debug.Log("Error file = " + fNotFoundException);
            data = null;
        }
        catch (System.IO.IOException ioException)
        {
            Debug.Log("Error file = " + ioException);
            data = null;
        }
        catch(System.Exception exception)
        {
            Debug.Log("Error file = " + exception);
            data = null;
        }
        finally
        {
        }
        if (data != null)
        {
            // LoadImage resizes the texture to the PNG's own size, so 640x480 is only the starting
            // size.
            Texture2D texture2D = new Texture2D(640, 480, TextureFormat.ARGB32, false);
            texture2D.LoadImage(data);
            data = null;
            GetComponent<UITexture>().mainTexture = texture2D;
            texture2D = null;
            data = null;
        }
        else
        {
            //NGay lap tuc cap nhat cho unity;
            if (OnAvatarNotFound != null)
            {
                // The callback must be assigned before Start runs, and it is cleared after its one
                // call.
                this.OnAvatarNotFound();
                OnAvatarNotFound = null;
            }
            DestroyImmediate(this.gameObject);
        }
	}
}
