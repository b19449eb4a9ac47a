// Stand-in for Android Native's AndroidSocialGate: a desktop has no share or mail intents, so a share answers,
// in a frame, as not shared, and a mail is only written to the console.
using System;
using UnityEngine;

public static class AndroidSocialGate
{
    public static event Action<bool, string> OnShareIntentCallback;

    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern = "")
    {
        Debug.Log("AndroidSocialGate: no share intent on this desktop, not shared: " + message);
        PluginLoop.Post(() =>
        {
            if (OnShareIntentCallback != null)
            {
                OnShareIntentCallback(false, packageNamePattern);
            }
        });
    }

    public static void SendMail(string caption, string message, string subject, string recipients, Texture2D texture = null)
    {
        Debug.Log("AndroidSocialGate: no mail app on this desktop, not sent to " + recipients + ": " + subject);
    }
}
