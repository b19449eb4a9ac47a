/*
 * Adds a player with an id, a name and an optional portrait taken from the device photo album.
 * Portrait selection goes through the iOS or Android image picker. Then comes the portrait snap
 * page, which hands back the cropped texture. Each handler unsubscribes itself after one event.
 * PlayerRegister sends the trimmed id, name and JPG portrait, and the panel closes when the
 * response carries data.
 */
using static TeldaDor.GM;
using TeldaDor.NGUI;
using UnityEngine;
using SA.Common.Models;
using System;
using SA.Common.Pattern;
using TeldaDor;
using LitJson;
using static TeldaDor.NetManager;


public class Panel_Add_Player_Login : AirPanel
{
    public URLTexture _Portrait;
    private byte[] mPortrait;
    private bool mCustomPotrait;

    public override void Open()
    {
        base.Open();
        _Portrait.Photo.mainTexture = null;
        // Every open starts from an empty photo, so a portrait from an earlier visit is not sent
        // again.
        mCustomPotrait = false;
    }

    public void OnPortraitClick()
    {
        // On a platform that is neither iOS nor Android, tapping the portrait does nothing.
        if (MoMoUtils.iOSPlatform)
        {
            // The iOS event is static while the Android one is on the instance; each subscription
            // is removed in its own OnImage overload.
            IOSCamera.OnImagePicked += OnImage;
            IOSCamera.Instance.PickImage(ISN_ImageSource.Album);

        }
        else if (MoMoUtils.AndroidPlatform)
        {
            AndroidCamera.Instance.OnImagePicked += OnImage;
            AndroidCamera.Instance.GetImageFromGallery();
        }
        
    }
    private void OnSnapFinish(Texture2D t)
    {
        GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish -= OnSnapFinish;
        _Portrait.LoadPic(t);
        // Marks the photo as chosen so PlayerRegister encodes it; without a pick, an empty array
        // is sent.
        mCustomPotrait = true;
    }

    private void OnImage(IOSImagePickResult result)
    {
        IOSCamera.OnImagePicked -= OnImage;
        
        if (result.IsSucceeded)
        {
            GM.PM.GetPage<Panel_PortraitSnap>().Open();
            GM.PM.GetPage<Panel_PortraitSnap>().Init(result.Image);
            // Subscribed after Init, so the snap page must be confirmed by the player before
            // OnSnapFinish runs.
            GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish += OnSnapFinish;
        }
    }

    private void OnImage(AndroidImagePickResult result)
    {
        AndroidCamera.Instance.OnImagePicked -= OnImage;
        if (result.IsSucceeded)
        {
            GM.PM.GetPage<Panel_PortraitSnap>().Open();
            GM.PM.GetPage<Panel_PortraitSnap>().Init(result.Image);
            GM.PM.GetPage<Panel_PortraitSnap>().OnSnapFinish += OnSnapFinish;
        }
    }

    public void PlayerRegister(string id, string userName)
    {
        string iId = id.Trim();
        string iUserName = userName.Trim();
        if (iId.Equals(string.Empty))
        {
            GM.PM.Toast("MFill");
            return;
        }

        if (iUserName.Equals(string.Empty))
        {
            GM.PM.Toast("MFill");
            return;
        }
        if (mCustomPotrait)
        {
            mPortrait = ((Texture2D) _Portrait.Photo.mainTexture).EncodeToJPG();
        }
        else
        {
            mPortrait = new byte[0];
        }
        GM.NM.PlayerNet.Reg_PlayerRegister(PlayerRegister_CallBack, true);
        GM.NM.PlayerNet.PlayerRegister(iId, iUserName, mPortrait);
    }

    private void PlayerRegister_CallBack(JsonData data)
    {
        GM.NM.PlayerNet.UnReg_PlayerRegister(PlayerRegister_CallBack);
        // Only a response with data closes the panel; a null response leaves the form open.
        if (data != null)
        {
            this.Close();
        }
    }
}
