// Stand-in for Android Native's AndroidSocialGate: a share intent or a mail is handed to the phone's share sheet or
// mail app, which here is SharedPost.Last (the host prints it); a share answers, in a frame, as handed over.
using System;
using UnityEngine;

// What the app last handed to the phone's share sheet or mail app: the app it names, the texts and the picture.
public class SharedPost
{
    public static SharedPost Last { get; private set; }

    public string Via;
    public string Caption;
    public string Message;
    public string Subject;
    public string To;
    public Texture2D Picture;

    public static void Post(SharedPost post)
    {
        Last = post;
    }
}

public static class AndroidSocialGate
{
    public static event Action<bool, string> OnShareIntentCallback;

    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern = "")
    {
        SharedPost.Post(new SharedPost { Via = packageNamePattern, Caption = caption, Message = message, Picture = texture });
        PluginLoop.Post(() =>
        {
            if (OnShareIntentCallback != null)
            {
                OnShareIntentCallback(true, packageNamePattern);
            }
        });
    }

    public static void SendMail(string caption, string message, string subject, string recipients, Texture2D texture = null)
    {
        SharedPost.Post(new SharedPost { Via = "mail", Caption = caption, Message = message, Subject = subject, To = recipients, Picture = texture });
    }
}
