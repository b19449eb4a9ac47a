/*
 * Each ShowUp call replaces the label's earlier text with the given message and then opens the
 * panel.
 */
using UnityEngine;

using TeldaDor;

namespace DRAVOVIA.Online.Ready {
    public class Panel_Online_Message : AirPanel
    {
        public UILabel _Lab_Message;

        void Start ()
        {
        }

        public void ShowUp(string message)
        {
            this._Lab_Message.text = message;
            Open();
        }
    }
}
