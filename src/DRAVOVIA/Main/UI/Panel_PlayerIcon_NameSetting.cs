/*
 * Lets the player set a nickname and a portrait. OpenWith reads the calling page number and
 * prefills the portrait and name unless they are still defaults. OnConfirmClick validates the
 * input and sends the update. Its reply refreshes the local player and calls GetProflile, whose
 * reply marks the panel confirmed, reloads the MyData scene if it is showing, and closes the
 * panel. Close then goes on to online play only for page 2 after a confirmed save.
 */
using static Conster;
using DRAVOVIA.Main.UI;
using LitJson;
using TeldaDor;
using static TeldaDor.NetManager;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Main.UI
{
    public class Panel_PlayerIcon_NameSetting : AirPanel
    {
        private PlayerEntity mPlayerEntity;

        public PortraitObject _Portrait;
        public UIInput _Name;
        public UILabel _NameLabel;

        private string mOriName;

        private int mOpenPage;

        private bool mConfirm = false;

        public UILabel _Title;

        public override void OpenWith(object info)
        {
            base.OpenWith(info);
            if (info != null)
            {
                var infoData = (global::System.Collections.Hashtable) info;
                // info must be a Hashtable holding an int under "page". With null info, mOpenPage
                // keeps its previous value (0 at first). Page 2 selects the title key
                // NameSetting2.
                mOpenPage = (int) infoData["page"];
            }
            // Reset on every open, so a panel closed without saving does not trigger the page-2
            // step in Close.
            mConfirm = false;
            mPlayerEntity = GM.DBM.CurrentPlayer;
            _Title.GetComponent<UILocalize>().Localize("NameSetting" + mOpenPage);
            mOriName = string.Empty;
            if (!mPlayerEntity.imagePass.Contains("default.png"))
            {
                _Portrait.LoadPic(mPlayerEntity.imagePass, false, -1);
            }
            else
            {
                _Portrait.Photo.mainTexture = null;
            }

            // With the placeholder name, the name fields keep their current values and mOriName
            // stays empty.
            if(mPlayerEntity.nickname.Equals("NO NAME"))
            {
                return;
            }

            string nickName;
            _NameLabel.text = nickName = mOriName = mPlayerEntity.nickname;
            _Name.value = nickName;
        }

        public void OnConfirmClick()
        {
            string nickName = _Name.value.Trim();
            if (nickName.Equals(string.Empty) || nickName.Equals("NO NAME"))
            {
                MoMoUtils.Shake(_Name.gameObject);
                GM.PM.Toast("nickNameSettingError");
                return;
            }
            // The portrait must also be custom; the check above has already rejected an empty name
            // and the placeholder.
            if (!_Portrait.CustomPotrait)
            {
                MoMoUtils.Shake(_Portrait.gameObject);
                GM.PM.Toast("IconsettingError");
                return;
            }

            GM.NM.PlayerNet.Reg_PlayerUpdate(data =>
            {
                GM.NM.PlayerNet.UnReg_PlayerUpdate(null);
                var entity = JsonMapper.ToObject<PlayerEntity>(data.ToJson());
                // The reply's nickname and image path are written to Players[0], and then
                // CurrentPlayer is passed to GBB.parse_UserJson.
                GM.DBM.UserEntity.Players[0].nickname = entity.nickname;
                GM.DBM.UserEntity.Players[0].imagePass = entity.imagePass;
                GBB.parse_UserJson(GM.DBM.CurrentPlayer);
                GetProflile();
            }, true);
            GM.NM.PlayerNet.UpdatePlayerInfo(GM.DBM.UserNo.ToString(), nickName, GM.DBM.DranetecId, _Portrait.GetData());
        }

        public void GetProflile()
        {
            GM.NM.PlayerNet.Reg_GetProfile(data =>
            {
                GM.DBM.CurrentPlayer.a101 = data["a101"].ToString();
                GM.DBM.CurrentPlayer.a102 = data["a102"].ToString();
                GM.DBM.CurrentPlayer.a201 = data["a201"].ToString();
                mConfirm = true;
                if(GM.PM.CurrentSceneName.Equals(SceneName.MyData.ToString()))
                {
                    GM.PM.LoadScene(GM.PM.CurrentSceneName,false);
                }
                Close();
            }, false);
            GM.NM.PlayerNet.GetProfile(mPlayerEntity.userNo,mPlayerEntity.dranetecId,true);
        }

        public override void Close()
        {
            base.Close();

            // 頭像註冊全部結束
            if (mOpenPage == 2 && mConfirm)
            {
                // This runs after base.Close, and only when the panel was opened as page 2 and the
                // save round trip completed.
                GM.PM.GetPage<Panel_Home>().OnOnlineClick();
            }
        }
    }
}
