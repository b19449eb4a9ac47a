using DRAVOVIA.Main.UI;
using LitJson;
using TeldaDor;
using static TeldaDor.NetManager;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    /// <summary>
    /// Portrait picker used during registration; it edits a copy of the register panel's photo on
    /// its own widget.
    /// </summary>
    public class Panel_PlayerIconRegster : AirPanel
    {
        public PortraitObject _PortraitIcon;

        public override void Open()
        {
            base.Open();

            // Starts from the register panel's current photo so reopening shows the earlier
            // choice.
            _PortraitIcon.Photo.mainTexture = GM.PM.GetPage<Panel_MainPlayer_Register>()._Portrait.Photo.mainTexture;
        }

        public void Confirm()
        {
            // Copies the photo back only on Confirm, so leaving another way keeps the register
            // panel's photo.
            GM.PM.GetPage<Panel_MainPlayer_Register>()._Portrait.Photo.mainTexture = _PortraitIcon.Photo.mainTexture;
            Close();
        }
    }
}
