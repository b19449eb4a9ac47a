// Stand-in for Android Native's AndroidToast and AndroidDialog: with no UI they write to the console. A dialog
// keeps its callback; whoever plays the user presses a button with AndroidDialog.Last.Press(...).
using System;
using UnityEngine;

public enum AndroidDialogResult
{
    YES,
    NO,
    CLOSED
}

public static class AndroidToast
{
    public static void ShowToastNotification(string text, int duration)
    {
        Debug.Log("AndroidToast: " + text);
    }
}

public class AndroidDialog
{
    private bool mAnswered;

    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidDialog Last { get; private set; }

    public string Title { get; private set; }

    public string Message { get; private set; }

    public string YesText { get; private set; }

    public string NoText { get; private set; }

    public static AndroidDialog Create(string title, string message)
    {
        return Create(title, message, "Yes", "No");
    }

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        Debug.Log("AndroidDialog: " + title + " " + message + " [" + yes + "] [" + no + "]");
        Last = new AndroidDialog { Title = title, Message = message, YesText = yes, NoText = no };
        return Last;
    }

    /// <summary>Answers the dialog as if the user pressed a button; a dialog answers once.</summary>
    public void Press(AndroidDialogResult result)
    {
        if (mAnswered)
        {
            return;
        }
        mAnswered = true;
        if (ActionComplete != null)
        {
            ActionComplete(result);
        }
    }
}
