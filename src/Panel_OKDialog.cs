/*
 * Single-button NGUI dialog that localises its message and button text, runs the OnOKClick
 * handlers when pressed, and then hides itself.
 */
using UnityEngine;
using static Conster;

public class Panel_OKDialog : TeldaDor.AirPanel
{
    public UILabel _Message;
    public UILabel _OkMessage;

    public event System.Action OnOKClick;

    void Start()
    {

    }

    public void Show(string message, string OkMessage = "OK", int labelsize = 28)
    {
        // Earlier handlers are cleared here, so callers must subscribe after calling Show.
        OnOKClick = null;

        Log.i("Show OKDialog:" + message);
        _Message.GetComponent<UILocalize>().Localize(message);
        _OkMessage.GetComponent<UILocalize>().Localize(OkMessage);
        _Message.fontSize = labelsize;
        NGUITools.SetActive(this.gameObject, true);
    }


    public void Dismiss()
    {
        OnOKClick = null;
        NGUITools.SetActive(this.gameObject, false);
    }


    public void OnOKButtonClick()
    {
        if (OnOKClick != null)
        {
            OnOKClick();
        }
        // Dismiss empties the handlers too, so each subscription fires at most once.
        Dismiss();
    }


}
