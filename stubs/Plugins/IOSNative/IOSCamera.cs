// Stand-in for iOS Native's IOSCamera: the photo library and album hand over the album's picture (PhoneMedia.Album),
// the camera a photo of what the back camera sees (PhoneMedia.BackCamera), in a frame; with none the pick fails, as
// when the user cancels it.
using System;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public enum ISN_ImageSource
{
    Library,
    Album,
    Camera
}

public class IOSImagePickResult : Result
{
    public IOSImagePickResult(Texture2D image, Error error) : base(error)
    {
        Image = image;
    }

    public Texture2D Image { get; private set; }
}

public class IOSCamera : Singleton<IOSCamera>
{
    public static event Action<IOSImagePickResult> OnImagePicked;

    public void PickImage(ISN_ImageSource source)
    {
        string file = source == ISN_ImageSource.Camera ? PhoneMedia.BackCamera : PhoneMedia.Album;
        Texture2D image = PhoneMedia.Picture(file);
        Debug.Log("IOSCamera: " + source + (image == null ? " cancelled" : " picked " + file));
        IOSImagePickResult result = new IOSImagePickResult(image, image == null ? new Error(1, "Cancelled") : null);
        PluginLoop.Post(() =>
        {
            if (OnImagePicked != null)
            {
                OnImagePicked(result);
            }
        });
    }
}
