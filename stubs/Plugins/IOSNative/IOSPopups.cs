// Stand-in for iOS Native's IOSMessage (a one-button alert) and IOSSocialManager (the share sheet): an alert is
// written to the console and kept for whoever plays the user; a share goes to SharedPost.Last (the host prints it).
using System;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public class IOSMessage
{
    public static IOSMessage Last { get; private set; }

    public string Title { get; private set; }

    public string Message { get; private set; }

    public static IOSMessage Create(string title, string message)
    {
        Debug.Log("IOSMessage: " + title + " " + message);
        Last = new IOSMessage { Title = title, Message = message };
        return Last;
    }
}

public class IOSSocialManager : Singleton<IOSSocialManager>
{
    public static event Action<Result> OnFacebookPostResult;

    public static event Action<Result> OnTwitterPostResult;

    public static event Action<Result> OnInstagramPostResult;

    public void ShareMedia(string text, Texture2D image)
    {
        SharedPost.Post(new SharedPost { Via = "share sheet", Message = text, Picture = image });
    }
}
