// Stand-in for iOS Native's IOSMessage (a one-button alert) and IOSSocialManager (the share sheet): with no UI
// they write to the console; the last message is kept for whoever plays the user.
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
        Debug.Log("IOSSocialManager: no share sheet on this desktop, not shared: " + text);
    }
}
