// Stand-in for Android Native's AndroidCamera: a desktop has no gallery or camera, so every pick answers, in a
// frame, with a failed AndroidImagePickResult.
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
        AnswerNoImage("gallery");
    }

    public void GetImageFromCamera()
    {
        AnswerNoImage("camera");
    }

    private void AnswerNoImage(string source)
    {
        Debug.Log("AndroidCamera: no " + source + " on this desktop");
        AndroidImagePickResult result = new AndroidImagePickResult(null, new Error(1, "No " + source + " on this desktop"));
        PluginLoop.Post(() =>
        {
            if (OnImagePicked != null)
            {
                OnImagePicked(result);
            }
        });
    }
}
