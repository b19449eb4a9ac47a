/*
 * Two-button NGUI dialog. Show localises the message and both button labels and activates the
 * dialog. Each button runs its own handlers, then Dismiss hides the dialog and clears both handler
 * lists.
 */
using UnityEngine;
using System;
using static Conster;


public class Panel_TipDialog : TeldaDor.AirPanel
{

    public UILabel _Message;
    public GameObject _LeftButton;
    public GameObject _RightButton;
    public UILabel _LeftMessage;
    public UILabel _RightMessage;

    public event System.Action OnLeftClick;
    public event System.Action OnRightClick;

    void Start()
    {

    }
    /// <summary>
    /// 显示对话框
    /// </summary>
    /// <param name="message">消息</param>
    public void Show(string message, string leftMessage, string rightMessage)
    {
        // Handlers from an earlier use are dropped, so subscribe to OnLeftClick and OnRightClick
        // after calling Show.
        OnLeftClick = null;
        OnRightClick = null;
        _Message.GetComponent<UILocalize>().Localize(message);
        _LeftMessage.GetComponent<UILocalize>().Localize(leftMessage);
        _RightMessage.GetComponent<UILocalize>().Localize(rightMessage);
        NGUITools.SetActive(this.gameObject, true);
    }


    public void Dismiss()
    {
        OnLeftClick = null;
        OnRightClick = null;
        NGUITools.SetActive(this.gameObject, false);
    }


    public void OnLeftButtonClick()
    {
        // With no subscriber, a press just closes the dialog.
        if (OnLeftClick != null)
        {
            OnLeftClick();
        }
        Dismiss();
    }

    public void OnRightButtonClick()
    {
        // The right button mirrors the left one.
        if (OnRightClick != null)
        {
            OnRightClick();
        }
        Dismiss();
    }
}
