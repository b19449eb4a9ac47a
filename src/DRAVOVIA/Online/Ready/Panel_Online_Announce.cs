/*
 * Closing the announcement panel stores 0 under "ShowOnlinAnnounce" in PlayerPrefs, then performs
 * the normal close.
 */
using TeldaDor;

using UnityEngine;

namespace DRAVOVIA.Online.Ready {
    public class Panel_Online_Announce : AirPanel
    {
        public override void Close()
        {
            PlayerPrefs.SetInt("ShowOnlinAnnounce", 0);
            base.Close();
        }
    }
}
