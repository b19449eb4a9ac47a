/*
 * Picks a portrait from the camera or album on iOS or Android, and on success opens
 * Panel_PortraitSnap with the image; on failure it shows a toast.
 */
using TeldaDor;
using UnityEngine;

public class Panel_Image_Choose : AirPanel
{
    void Start()
    {

	}

    public void OnpenCamera() {
        if (MoMoUtils.iOSPlatform)
        {
            // The handler is subscribed before the picker starts so the result reaches OnImage.
            IOSCamera.OnImagePicked += OnImage;
            IOSCamera.Instance.PickImage(ISN_ImageSource.Camera);

        }
        else if (MoMoUtils.AndroidPlatform)
        {
            AndroidCamera.Instance.OnImagePicked += OnImage;
            AndroidCamera.Instance.GetImageFromCamera();
        }
    }
    public void OpenAlbum() {
        if (MoMoUtils.iOSPlatform)
        {
            IOSCamera.OnImagePicked += OnImage;
            IOSCamera.Instance.PickImage(ISN_ImageSource.Library);

        }
        else if (MoMoUtils.AndroidPlatform)
        {
            AndroidCamera.Instance.OnImagePicked += OnImage;
            AndroidCamera.Instance.GetImageFromGallery();
        }
    }
    /// <summary>
    /// Open is called before Init. Success or failure, this panel closes; failure shows the
    /// "MGetImageFailed" toast key.
    /// </summary>
    void OnImage(IOSImagePickResult result)
    {
        if (result.IsSucceeded)
        {
            
            GM.PM.GetPage<Panel_PortraitSnap>().Open();
            GM.PM.GetPage<Panel_PortraitSnap>().Init(result.Image);
        }
        else
        {
            GM.PM.Toast("MGetImageFailed");
        }

        Close();
    }

    /// <summary>
    /// Android counterpart of the iOS handler, with the same open, toast and close steps.
    /// </summary>
    void OnImage(AndroidImagePickResult result)
    {
        if (result.IsSucceeded)
        {

            GM.PM.GetPage<Panel_PortraitSnap>().Open();
            GM.PM.GetPage<Panel_PortraitSnap>().Init(result.Image);
        }
        else
        {
            GM.PM.Toast("MGetImageFailed");
        }

        Close();
    }
}
