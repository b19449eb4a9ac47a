// Stand-in for Android Native's AndroidCamera: the gallery hands over the album's picture (PhoneMedia.Album) and the
// camera a photo of what the back camera sees (PhoneMedia.BackCamera), in a frame; with none the pick fails, as when
// the user cancels it.
using System;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidImagePickResult : Result
{
    public AndroidImagePickResult(Texture2D image, Error error) : base(error)
    {
        Image = image;
    }

    public Texture2D Image { get; private set; }
}

public class AndroidCamera : Singleton<AndroidCamera>
{
    public event Action<AndroidImagePickResult> OnImagePicked;

    public void GetImageFromGallery()
    {
        Answer(PhoneMedia.Album, "gallery");
    }

    public void GetImageFromCamera()
    {
        Answer(PhoneMedia.BackCamera, "camera");
    }

    private void Answer(string file, string source)
    {
        Texture2D image = PhoneMedia.Picture(file);
        Debug.Log("AndroidCamera: " + source + (image == null ? " cancelled" : " picked " + file));
        AndroidImagePickResult result = new AndroidImagePickResult(image, image == null ? new Error(1, "Cancelled") : null);
        PluginLoop.Post(() =>
        {
            if (OnImagePicked != null)
            {
                OnImagePicked(result);
            }
        });
    }
}
