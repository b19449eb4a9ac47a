/*
 * Shows and edits the signed-in user's profile card, keeping the display in UI widgets and the
 * values to send in private m-fields. Open first shows a blank card, then asks the server for the
 * stored one and redraws when it arrives. ShowCard and the pickers both go through the Close*
 * methods, so the widget and its field always change together. Preview and Confirm read those
 * fields plus the trimmed input texts and the photo bytes, and pass them in the same order.
 */
using LitJson;
using TeldaDor;
using TeldaDor.NGUI;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    /// <summary>
    /// Editor of the user's own profile card (user/card): introduction, gender, birthday, place,
    /// darts age, favourites, online day and time, and six photos. Open loads the stored card
    /// (user/getcard); the pickers of Panel_Account_PopupList report back through the Close*
    /// methods; Preview shows Panel_Account_Summry_Preview; Confirm saves.
    /// </summary>
    public class Panel_Account_Summry : AirPanel
    {
        public UIInput _Profile;
        public UISprite _Gender;
        public UILabel _Birth;
        public UILabel _Location;
        public UILabel _DartsAge;
        public UILabel _Fav_Game;
        public UILabel _Fav_Area;
        public UILabel _Fav_Shap;
        public UILabel _Fav_Factory;
        public UIInput _Fav_Player;
        public UILabel _OnlineDayLabel;
        public UILabel _OnlineClockLabel;
        public PortraitObject[] _Pic;

        /// <summary>
        /// Kept as the number 0, 1 or 2 because SetProfile takes the number; Preview turns it back
        /// into a sprite name.
        /// </summary>
        private int mGender;
        /// <summary>
        /// Kept as yyyyMMdd, the same form ShowCard reads back from the server.
        /// </summary>
        private string mBirthday = string.Empty;
        private string mAddress = string.Empty;
        private string mPlayAge = string.Empty;
        private string mLikeGame = string.Empty;
        private string mDartsArea = string.Empty;
        private string mShape = string.Empty;
        private string mManufactor = string.Empty;
        private string mPlayWeek = string.Empty;
        private string mPlayTime = string.Empty;

        public override void Open()
        {
            base.Open();
            // The blank card clears whatever the last open left in the fields and photos while the
            // request is pending.
            ShowCard(new GBEntities.UserCardEntity());
            GM.NM.UserNet.Reg_GetProfile((JsonData data) =>
            {
                GM.NM.UserNet.UnReg_GetProfile(null);
                // The stored card replaces the blank one only when ret is nonzero and the reply
                // carries a usercard; otherwise the blank card stays.
                if ((int)data["ret"] != 0 && data.Keys.Contains("usercard"))
                {
                    ShowCard(JsonMapper.ToObject<GBEntities.UserCardEntity>(data["usercard"].ToJson()));
                }
            }, true);
            GM.NM.UserNet.GetProfile(GM.DBM.UserNo);
        }

        private void ShowCard(GBEntities.UserCardEntity card)
        {
            _Profile.value = card.introduce ?? string.Empty;
            _Fav_Player.value = card.likePlayer ?? string.Empty;
            CloseGender(card.gender);
            string birthday = card.birthday ?? string.Empty;
            // Shorter strings, null included, give an empty birthday; for example "19900305"
            // splits into "1990", "03" and "05".
            if (birthday.Length >= 8)
            {
                CloseDate(new string[] { birthday.Substring(0, 4), birthday.Substring(4, 2), birthday.Substring(6, 2) });
            }
            else
            {
                CloseDate(new string[] { string.Empty, string.Empty, string.Empty });
            }
            // A stored address of "Null" is shown as empty.
            CloseLocation(card.address == "Null" ? string.Empty : card.address);
            CloseAge(card.playAge);
            CloseGame(card.likeGame);
            CloseArea(card.dartsArea);
            CloseShape(card.shape);
            CloseFactry(card.manufactor);
            CloseDay(card.playWeek);
            CloseClock(card.playTime);
            string[] images = { card.image1, card.image2, card.image3, card.image4, card.image5, card.image6 };
            // Fills at most six photo slots, fewer if the panel has fewer PortraitObjects.
            for (int i = 0; i < _Pic.Length && i < images.Length; i++)
            {
                // The texture is cleared first so a slot with no image does not keep a photo from
                // an earlier card.
                _Pic[i].Photo.mainTexture = null;
                if (!string.IsNullOrEmpty(images[i]))
                {
                    _Pic[i].LoadPic(images[i], false);
                }
            }
        }

        #region Picker results
        /// <summary>
        /// 0 not given, 1 male, 2 female.
        /// </summary>
        public void CloseGender(int gender)
        {
            mGender = gender;
            _Gender.spriteName = gender == 1 ? "Male" : gender == 2 ? "Female" : "Secrect";
        }

        /// <summary>
        /// Year, month and day; empty parts clear the birthday.
        /// </summary>
        public void CloseDate(string[] date)
        {
            // A single empty part clears the whole birthday and its label.
            if (string.IsNullOrEmpty(date[0]) || string.IsNullOrEmpty(date[1]) || string.IsNullOrEmpty(date[2]))
            {
                mBirthday = string.Empty;
                _Birth.text = string.Empty;
                return;
            }
            // Month and day are padded to two digits but the label is not: "1990", "3", "5" store
            // "19900305" and show "1990.3.5".
            mBirthday = date[0] + date[1].PadLeft(2, '0') + date[2].PadLeft(2, '0');
            _Birth.text = date[0] + "." + date[1] + "." + date[2];
        }

        public void CloseLocation(string value)
        {
            // A null value is stored and shown as an empty string, as in each Close* setter below.
            _Location.text = mAddress = value ?? string.Empty;
        }

        public void CloseAge(string value)
        {
            _DartsAge.text = mPlayAge = value ?? string.Empty;
        }

        public void CloseGame(string value)
        {
            _Fav_Game.text = mLikeGame = value ?? string.Empty;
        }

        public void CloseArea(string value)
        {
            _Fav_Area.text = mDartsArea = value ?? string.Empty;
        }

        public void CloseShape(string value)
        {
            mShape = value ?? string.Empty;
            ShowLocalized(_Fav_Shap, mShape);
        }

        public void CloseFactry(string value)
        {
            _Fav_Factory.text = mManufactor = value ?? string.Empty;
        }

        public void CloseDay(string value)
        {
            mPlayWeek = value ?? string.Empty;
            ShowLocalized(_OnlineDayLabel, mPlayWeek);
        }

        public void CloseClock(string value)
        {
            _OnlineClockLabel.text = mPlayTime = value ?? string.Empty;
        }

        /// <summary>
        /// Shape and day are stored as localization keys; empty and "None" show blank.
        /// </summary>
        private void ShowLocalized(UILabel label, string key)
        {
            if (key == string.Empty || key == "None")
            {
                label.text = string.Empty;
                return;
            }
            // With a UILocalize component the key is translated; without one the raw key is shown.
            UILocalize localize = label.GetComponent<UILocalize>();
            if (localize != null)
            {
                localize.Localize(key);
            }
            else
            {
                label.text = key;
            }
        }
        #endregion

        private byte[] GetImage(int index)
        {
            // Slots beyond the panel's PortraitObjects give null instead of bytes.
            return index < _Pic.Length ? _Pic[index].GetData() : null;
        }

        public void Preview()
        {
            string gender = mGender == 1 ? "Male" : mGender == 2 ? "Female" : "Secrect";
            // The preview page is opened before Init fills it.
            GM.PM.GetPage<Panel_Account_Summry_Preview>().Open();
            GM.PM.GetPage<Panel_Account_Summry_Preview>().Init(_Profile.value.Trim(), gender, mBirthday, mAddress, mPlayAge,
                mManufactor, mShape, mLikeGame, mDartsArea, _Fav_Player.value.Trim(), mPlayWeek, mPlayTime,
                GetImage(0), GetImage(1), GetImage(2), GetImage(3), GetImage(4), GetImage(5));
        }

        /// <summary>
        /// Sends the card; on the reply the cached card is dropped and the panel closes.
        /// </summary>
        public void Confirm()
        {
            // The handler is registered before SetProfile sends the card, and it closes the panel
            // on any reply without checking its contents.
            GM.NM.UserNet.Reg_SetProfile((JsonData data) =>
            {
                GM.NM.UserNet.UnReg_SetProfile(null);
                // The cached card is dropped so that a later read does not return the card as it
                // was before this save.
                GM.NM.UserNet.RemoveProfileCache(GM.DBM.UserNo);
                Close();
            }, true);
            GM.NM.UserNet.SetProfile(_Profile.value.Trim(), mGender, mBirthday, mAddress, mPlayAge, mManufactor, mShape,
                mLikeGame, mDartsArea, _Fav_Player.value.Trim(), mPlayWeek, mPlayTime,
                GetImage(0), GetImage(1), GetImage(2), GetImage(3), GetImage(4), GetImage(5));
        }
    }
}
