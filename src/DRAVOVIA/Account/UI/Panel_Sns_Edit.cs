/*
 * Edits four social account names, stored as one string in DBM.UserEntity.sns. Open clears the
 * inputs and, if the stored string has a ';', splits it and fills the inputs in order: Facebook,
 * Twitter, Instagram, Weibo. Confirm joins the trimmed inputs with ';' in that same order and
 * saves the string the server returns. The click handlers open the matching site with the raw
 * input appended.
 */
using System;
using LitJson;
using TeldaDor;
using static TeldaDor.GM;
using System.Text;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Sns_Edit : AirPanel
    {
        public UIInput _Ipt_Fackbook;
        public UIInput _Ipt_Twitter;
        public UIInput _Ipt_Instagram;
        public UIInput _Ipt_Weibo;

        /// <summary>
        /// Indexed in the same order as the four fields in the stored string.
        /// </summary>
        public UILabel[] _EmptyLabel;

        public override void Open()
        {
            base.Open();

            _Ipt_Fackbook.value = string.Empty;
            _Ipt_Twitter.value = string.Empty;
            _Ipt_Instagram.value = string.Empty;
            _Ipt_Weibo.value = string.Empty;

            // A null or empty string, or one without ';', leaves all four inputs empty.
            if (DBM.UserEntity.sns == null || DBM.UserEntity.sns.Equals(string.Empty) || !DBM.UserEntity.sns.Contains(";"))
            {
                return;
            }

            var tSns = DBM.UserEntity.sns.Split(';');


            // Each non-empty field value is passed to the label's localizer as a key, in the same
            // position as the field.
            for (int i = 0; i < _EmptyLabel.Length; i++)
            {
                if (tSns[i] != string.Empty)
                {
                    Log.i("tSns[i]" + tSns[i]);
                    _EmptyLabel[i].GetComponent<UILocalize>().Localize(tSns[i]);
                }

            }

            _Ipt_Fackbook.value = tSns[0];
            _Ipt_Twitter.value = tSns[1];
            _Ipt_Instagram.value = tSns[2];
            _Ipt_Weibo.value = tSns[3];
        }

        public void Confirm()
        {
            var fackbook = _Ipt_Fackbook.value.Trim();
            var twitter = _Ipt_Twitter.value.Trim();
            var instagram = _Ipt_Instagram.value.Trim();
            var weibo = _Ipt_Weibo.value.Trim();

            // Empty fields keep their place. For example, "x", "", "y", "" becomes "x;;y;", which
            // Open splits back into four values.
            StringBuilder tSns = new StringBuilder();
            tSns.Append(fackbook);
            tSns.Append(";");
            tSns.Append(twitter);
            tSns.Append(";");
            tSns.Append(instagram);
            tSns.Append(";");
            tSns.Append(weibo);

            GM.NM.UserNet.Reg_SetSNS((JsonData data) =>
            {
                GM.NM.UserNet.UnReg_SetSNS();
                // The stored value comes from the server reply rather than from the string that
                // was sent.
                DBM.UserEntity.sns = data["sns"].ToString();
                Close();
            });
            GM.NM.UserNet.SetSNS(tSns.ToString());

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
        /// An empty input does nothing; otherwise the untrimmed input is appended to the site's
        /// base address and opened.
        /// </summary>
        public void OnFacebookClick()
        {
            var fackbook = _Ipt_Fackbook.value;
            if (fackbook.Equals(string.Empty))
            {
                return;              
            }
            else
            {
                Application.OpenURL("https://facebook.com/" + fackbook);
            }
            
        }

        public void OnTwitterClick()
        {
            var twitter = _Ipt_Twitter.value;
            if (twitter.Equals(string.Empty))
            {
                return;
            }
            else
            {
                Application.OpenURL("https://twitter.com/" + twitter);
            }
        }

        public void OninsClick()
        {
            var ins = _Ipt_Instagram.value;
            if (ins.Equals(string.Empty))
            {
                return;
            }
            else
            {
                Application.OpenURL("https://www.instagram.com/" + ins);
            }
        }

        public void OnWeiboClick()
        {
            var weibo = _Ipt_Weibo.value;
            if (weibo.Equals(string.Empty))
            {
                return;
            }
            else
            {
                Application.OpenURL("https://weibo.com/" + weibo);
            }
        }


    }
}
