/*
 * Slides a localized message in over 0.5 s and back out after 2 s.
 */
using TeldaDor;
using UnityEngine;

public class Panel_Toast : AirPanel
{
    public UILocalize _Message;

    public Transform _OpenAnchor;

    public Transform _CloseAnchor;

    public void Show(string message){
        Open();
        _Message.Localize(message);
        iTween.MoveTo(_Message.gameObject, _OpenAnchor.position, 0.5f);
        Invoke("Dismiss", 2f);
    }

    /// <summary>
    /// Calling it early cancels the pending timed call, so the message slides out only once.
    /// </summary>
    public void Dismiss(){
        if (IsInvoking("Dismiss")) {
            CancelInvoke("Dismiss");
        }
        
        iTween.MoveTo(_Message.gameObject, _CloseAnchor.position, 0.5f);
    }
}
