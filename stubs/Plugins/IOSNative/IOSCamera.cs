// Stand-in for iOS Native's IOSCamera: a desktop has no photo picker, so every pick answers, in a frame, with a
// failed IOSImagePickResult.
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
        Debug.Log("IOSCamera: no image source " + source + " on this desktop");
        IOSImagePickResult result = new IOSImagePickResult(null, new Error(1, "No image picker on this desktop"));
        PluginLoop.Post(() =>
        {
            if (OnImagePicked != null)
            {
                OnImagePicked(result);
            }
        });
    }
}
