/*
 * Edits the current player's nickname and portrait. Open shows the player's portrait and a rank
 * frame only when the image is not the default one, and otherwise it shows the "not set" state.
 * OnConfirmClick validates the name and sends the update. On reply it copies the new name and
 * image into the first player entry, re-reads the profile, and then closes. Closing always
 * refreshes the card edit page.
 */
using UnityEngine;
using TeldaDor.NGUI;
using static TeldaDor.GM;
using TeldaDor;
using LitJson;
using System;

namespace DRAVOVIA.Account.UI
{
    public class Panel_PlayerIconEdit : AirPanel
    {
        private PlayerEntity mPlayerEntity;
        /// <summary>
        /// Nickname as it was on Open, compared on confirm to detect whether anything changed.
        /// </summary>
        private string mOriName;
        private string mFlameName = "RankFrame";

        public PortraitObject _Portrait;
        public GameObject _Settingobject;
        public GameObject _NotSettingobject;
        public UIInput _Name;
        public UISprite _RankFrame;

        public override void Open()
        {
            base.Open();

            _NotSettingobject.SetActive(true);
            _Settingobject.SetActive(true);

            mPlayerEntity = DBM.CurrentPlayer;

            // The frame is hidden first and turned opaque only when a non-default portrait loads.
            _RankFrame.color = new Color(0, 0, 0, 0);
            _RankFrame.spriteName = flameColorChange(mPlayerEntity.rank);

            // An image path containing "default.png" is treated as no portrait set.
            if (!mPlayerEntity.imagePass.Contains("default.png"))
            {
                _Portrait.LoadPic(mPlayerEntity.imagePass, false);
                _NotSettingobject.SetActive(false);
                _Settingobject.SetActive(true);

                _RankFrame.color = new Color(1, 1, 1, 1);
            }
            else
            {
                _Portrait.Photo.mainTexture = null;
                _NotSettingobject.SetActive(true);
                _Settingobject.SetActive(false);
            }
            
            // The same value goes into the input field and into mOriName.
            _Name.value = mOriName = mPlayerEntity.nickname;
        }

        /// <summary>
        /// The name is trimmed first. An empty name shakes the input and shows a toast, and an
        /// unchanged name with no new portrait shows a toast. In both cases no request is sent.
        /// </summary>
        public void OnConfirmClick()
        {
            var name = _Name.value.Trim();
            if (name.Equals(string.Empty))
            {
                MoMoUtils.Shake(_Name.gameObject);
                GM.PM.Toast("MFill");
                return;
            }

            if (mOriName.Equals(name) && !_Portrait.CustomPotrait)
            {
                GM.PM.Toast("nothing_changed");
                return;
            }
            GM.NM.PlayerNet.Reg_PlayerUpdate((JsonData data) =>
            {
                GM.NM.PlayerNet.UnReg_PlayerUpdate();
                PlayerEntity pT = JsonMapper.ToObject<PlayerEntity>(data.ToJson());
                
                // The reply is written into the first entry of Players and then passed through
                // GBB.parse_UserJson for the current player.
                DBM.UserEntity.Players[0].nickname = pT.nickname;
                DBM.UserEntity.Players[0].imagePass = pT.imagePass;
                GBB.parse_UserJson(DBM.CurrentPlayer);
                GetProflile();


            });
            GM.NM.PlayerNet.UpdatePlayerInfo(DBM.UserNo.ToString(), name, DBM.DranetecId, _Portrait.GetData());
        }

        /// <summary>
        /// Runs only after a successful update; the panel closes only once the profile reply has
        /// arrived and its three fields are stored.
        /// </summary>
        public void GetProflile()
        {
            GM.NM.PlayerNet.Reg_GetProfile((JsonData data) =>
            {
                DBM.CurrentPlayer.a101 = data["a101"].ToString();
                DBM.CurrentPlayer.a102 = data["a102"].ToString();
                DBM.CurrentPlayer.a201 = data["a201"].ToString();

                Close();
            },false);
            GM.NM.PlayerNet.GetProfile(mPlayerEntity.userNo, mPlayerEntity.dranetecId, true);
        }
 
        public override void Close()
        {
            base.Close();
            CloseEditCard();
        }

        private void CloseEditCard()
        {
            GM.PM.GetPage<Panel_Account_Card_Edit>().Refresh();
        }

        /// <summary>
        /// Same first-match mapping as the family page: "SSS" gives gold, then "A" red, "B" green,
        /// "C" blue, and any other rank silver.
        /// </summary>
        private string flameColorChange(string rank)
        {
            if (rank.Contains("SSS"))
            {
                return mFlameName + "Gold";
            }
            else if (rank.Contains("A"))
            {
                return mFlameName + "Red";
            }
            else if (rank.Contains("B"))
            {
                return mFlameName + "Green";
            }
            else if (rank.Contains("C"))
            {
                return mFlameName + "Blue";
            }
            else if (rank.Contains("R"))
            {
                return mFlameName + "Silver";
            }
            return mFlameName + "Silver";
        }
    }

}
