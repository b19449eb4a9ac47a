/*
 * Shows a player's detailed profile: birthday and age, location, play history, favourites, country
 * and a six-photo album. OpenWith first frees unused assets, then registers a callback and
 * requests the card. The callback clears the view when ret is 0. Otherwise it passes the card
 * through GetBirthDay, GetProfile and GetFavoritProfile, and the last of these loads the photos
 * and rebuilds mPhotoList. The photo click handlers use mPhotoList to open the album at the chosen
 * photo, and the player card calls DeleteLocation to hide the location row.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;using System;using LitJson;using static GBEntities;
using TeldaDor.NGUI;
using TeldaDor;
using static TeldaDor.NetManager;

namespace DRAVOVIA.Account.UI {
    public class Panel_Player_Summry : AirPanel {
        public URLTexture[] _Pic;
        public UILabel _Profile;

        public UISprite _Gender;
  
        public UILabel _Birth;
        public UILabel _Location;
        public GameObject _Locationitem;
        public UILabel _DartsAge;

        public UILabel _Age;
        public UILabel _Ageset;
        public FlagObject _Flag;
        public UILabel _ContryLabel;
        public TextAsset _ContryList;

        public UILabel _Fav_Factory;
        public UITexture _Factory_Logo;
        public UILabel _Fav_Shap;
        public UILabel _Fav_Game;
        public UILabel _Fav_Area;
        public UILabel _Fav_Player;
        public UILabel _Online_Day;
        public UILabel _Online_Clock;

        /// <summary>
        /// Album entries for the non-empty image slots only, rebuilt by CreatePhotoList; the same
        /// list object is handed to the album panel.
        /// </summary>
        private List<PhotoEntitiy> mPhotoList = new List<PhotoEntitiy>();

        public override void OpenWith(object info)
        {
            // Assets left over from the previous player are freed before anything new is loaded.
            ReleaseMemory();
            base.OpenWith(info);
            if (info != null)
            {
                PlayerEntity tPlayer = (PlayerEntity)info;
                // Registered before GetProfile is sent; the handler removes itself when the reply
                // arrives.
                GM.NM.UserNet.Reg_GetProfile((Del_RequestBack)((data) =>
                {
                    GM.NM.UserNet.UnReg_GetProfile(null);
                    // A ret of 0 means no user card: the texts, photos and album list are cleared,
                    // and the country name is still shown while the flag stays empty.
                    if ((int)data["ret"] == 0)
                    {
                        ResetProfile();
                        foreach (URLTexture pic in _Pic)
                        {
                            pic.Photo.mainTexture = null;
                        }
                        mPhotoList.Clear();
                        _ContryLabel.text = GetContryName(tPlayer.countryCode);
                        return;
                    }

                    UserCardEntity tCard = JsonMapper.ToObject<UserCardEntity>(data["usercard"].ToJson());

                    GetBirthDay(tCard);
                    GetProfile(tCard);
                    GetFavoritProfile(tCard);
                    //					Setting Country
                    _Flag.Load(tPlayer.countryCode);
                    _ContryLabel.text = GetContryName(tPlayer.countryCode);
                }), true);
                GM.NM.UserNet.GetProfile(tPlayer.userNo);
            }
            else
            {
                // With no player everything is cleared, including the country label.
                ResetProfile();
                _ContryLabel.text = string.Empty;
            }
        }

        private void GetBirthDay(UserCardEntity tCard)
        {
            _Birth.text = tCard.birthday;
            var tBirth = new string[3];
            // A non-empty birthday is read as eight digits split 4+2+2 into year, month and day
            // and shown joined with dots; an empty birthday hides the age group through alpha 0.
            if (!tCard.birthday.Equals(string.Empty))
            {
                tBirth[0] = tCard.birthday.Substring(0, 4);
                tBirth[1] = tCard.birthday.Substring(4, 2);
                tBirth[2] = tCard.birthday.Substring(6, 2);
                _Age.text = GetAge(int.Parse(tBirth[0]), int.Parse(tBirth[1]), int.Parse(tBirth[2]));
                _Ageset.alpha = 1;
                _Birth.text = tBirth[0] + "." + tBirth[1] + "." + tBirth[2];
            }
            else
            {
                _Birth.text = string.Empty;
                _Age.text = string.Empty;
                _Ageset.alpha = 0;
            }

            // The literal text "Null" is treated like an empty address.
            if (!tCard.address.Equals("Null"))
            {
                _Location.text = tCard.address.Equals(string.Empty) ? string.Empty : tCard.address;
            }
            else
            {
                _Location.text = string.Empty;
            }

            string ttime = tCard.playAge.Equals(string.Empty) ? string.Empty : tCard.playAge;
            _DartsAge.text = ttime;
            // The two range texts and an empty value are shown as they are; any other value gets a
            // space and the localized "Years" word appended, so "5" becomes "5 " followed by that
            // word.
            if (_DartsAge.text.Equals( "less 1 year") || _DartsAge.text.Equals( "more than 20 year") || ttime.Equals(string.Empty))
            {
                return;
            }

            ttime += " " + GM.DBM.CheckLanguageData("Years");
            _DartsAge.text = ttime;
        }

        private void GetProfile(UserCardEntity tCard)
        {
            Log.i(tCard.introduce);
            _Profile.text = tCard.introduce.Equals(string.Empty) ? string.Empty : tCard.introduce;

            // Gender 1 and 2 select their own sprites; any other value shows the "Secrect" sprite.
            switch (tCard.gender)
            {
                case 1:
                    _Gender.spriteName = "Male";
                    break;
                case 2:
                    _Gender.spriteName = "Female";
                    break;
                default:
                    _Gender.spriteName =  "Secrect";
                    break;
            }
            // playWeek is used as a localization key; an empty value or "None" leaves the day
            // label blank.
            if (tCard.playWeek.Equals(string.Empty) || tCard.playWeek.Equals("None"))
            {
                _Online_Day.text = string.Empty;
            }
            else
            {
                _Online_Day.GetComponent<UILocalize>().Localize(tCard.playWeek);
            }
            _Online_Clock.text = tCard.playTime == string.Empty ? string.Empty : tCard.playTime;
        }

        private void GetFavoritProfile(UserCardEntity tCard)
        {
            // Two maker names are mapped to the Latin names used as logo file names.
            if (tCard.manufactor.Equals("神ダーツ"))
            {
                tCard.manufactor = "KamiDarts";
            }
            if (tCard.manufactor.Equals("火の鳥"))
            {
                tCard.manufactor = "Hinotori";
            }
            // The maker is shown only as a logo and its text label is cleared; a name with no logo
            // leaves the texture null and skips resizing.
            _Factory_Logo.mainTexture = Resources.Load<Texture>("Textures/FactoryLogos/" + tCard.manufactor);
            _Fav_Factory.text = string.Empty;
            if (_Factory_Logo.mainTexture == null)
            {
            }
            else
            {
                _Factory_Logo.MakePixelPerfect();
            }

            // shape is a localization key and is handled like playWeek.
            if (tCard.shape.Equals(string.Empty) || tCard.shape.Equals("None"))
            {
                _Fav_Shap.text = string.Empty;
            }
            else
            {
                _Fav_Shap.GetComponent<UILocalize>().Localize(tCard.shape);
            }
            _Fav_Game.text = tCard.likeGame.Equals(string.Empty) ? string.Empty : tCard.likeGame;
            _Fav_Area.text = tCard.dartsArea.Equals(string.Empty) ? string.Empty : tCard.dartsArea;
            _Fav_Player.text = tCard.likePlayer.Equals(string.Empty) ? string.Empty : tCard.likePlayer;
            // The slot order 1 to 6 matches _Pic and the ClickBg handlers.
            string[] tImage = new string[6] { tCard.image1, tCard.image2, tCard.image3, tCard.image4, tCard.image5, tCard.image6 };
            ShowPhoto(tImage);
            CreatePhotoList(tCard);
        }
        /// <summary>
        /// Blanks every text, hides the age group and clears the flag texture.
        /// </summary>
        private void ResetProfile()
        {
            _Birth.text = string.Empty;
            _Location.text = string.Empty;
            _DartsAge.text = string.Empty;
            _Fav_Area.text = string.Empty;
            _Fav_Shap.text = string.Empty;
            _Fav_Game.text = string.Empty;
            _Fav_Player.text = string.Empty;
            _Fav_Factory.text = string.Empty;
            _Fav_Player.text = string.Empty;
            _Online_Day.text = string.Empty;
            _Online_Clock.text = string.Empty;

            _Gender.spriteName = "Secrect";
            _Age.text = string.Empty;
            _Ageset.alpha = 0;

            _Flag.mainTexture = null;
            _ContryLabel.text = string.Empty;
            _Profile.text = string.Empty;
        }

        #region Photo Album publick Methyd
        public void ClickBg1()
        {
            OpenAlbum(1);
        }

        public void ClickBg2()
        {
            OpenAlbum(2);
        }

        public void ClickBg3()
        {
            OpenAlbum(3);
        }

        public void ClickBg4()
        {
            OpenAlbum(4);
        }

        public void ClickBg5()
        {
            OpenAlbum(5);
        }

        public void ClickBg6()
        {
            OpenAlbum(6);
        }

        /// <summary>
        /// page is the slot number from 1 to 6; an empty slot has no album entry, so clicking it
        /// does nothing.
        /// </summary>
        private void OpenAlbum(int page)
        {
            int id;
            if (CheckPage(page, out id))
            {
                // The page id and list are set before OpenWith so the album opens on the chosen
                // photo.
                TeldaDor.GM.PM.GetPage<Panel_PhotoAlbum>()._OpenPageId = id;
                TeldaDor.GM.PM.GetPage<Panel_PhotoAlbum>()._PhotoList = mPhotoList;
                TeldaDor.GM.PM.GetPage<Panel_PhotoAlbum>().OpenWith(true);
            }
        }

        /// <summary>
        /// Finds the album entry shown in slot setpage and returns its album position through id;
        /// returns false with id 0 when the slot is empty.
        /// </summary>
        private bool CheckPage(int setpage,out int id)
        {
            foreach (PhotoEntitiy tPho in mPhotoList)
            {
                if (tPho.page == setpage)
                {
                    id = tPho.id;
                    return true;
                }
            }
            id = 0;
            return false;
        }
        #endregion

        #region Photo Album

        /// <summary>
        /// Loads all six slots, empty ones included, then sizes each one after MakePixelPerfect: a
        /// square image becomes 380×380 and any other becomes 380×280.
        /// </summary>
        private void ShowPhoto(string[] images)
        {
            for (int i = 0; i < 6; i++)
            {
                _Pic[i].LoadPic(images[i], false);
                _Pic[i].Photo.MakePixelPerfect();
                if (_Pic[i].Photo.width == _Pic[i].Photo.height)
                {
                    _Pic[i].Photo.width = 380;
                    _Pic[i].Photo.height = 380;
                }
                else
                {
                    _Pic[i].Photo.width = 380;
                    _Pic[i].Photo.height = 280;

                }
            }
        }
        #endregion
        /// <summary>
        /// Builds album entries only for non-empty slots, numbered from 1 in slot order. Example:
        /// if only images 2 and 5 are set, the entries get ids 1 and 2 with pages 2 and 5, so
        /// clicking slot 5 opens album id 2.
        /// </summary>
        private void CreatePhotoList(UserCardEntity tCard)
        {
            int tCount = 0;
            List<string> Pics = new List<string>();
            List<int> Indexs = new List<int>();
            if (tCard.image1 != string.Empty)
            {
                Pics.Add(tCard.image1);
                Indexs.Add(1);
                tCount++;
            }
            if (tCard.image2 != string.Empty)
            {
                Pics.Add(tCard.image2);
                Indexs.Add(2);
                tCount++;
            }
            if (tCard.image3 != string.Empty)
            {
                Pics.Add(tCard.image3);
                Indexs.Add(3);
                tCount++;
            }
            if (tCard.image4 != string.Empty)
            {
                Pics.Add(tCard.image4);
                Indexs.Add(4);
                tCount++;
            }
            if (tCard.image5 != string.Empty)
            {
                Pics.Add(tCard.image5);
                Indexs.Add(5);
                tCount++;
            }
            if (tCard.image6 != string.Empty)
            {
                Pics.Add(tCard.image6);
                Indexs.Add(6);
                tCount++;
            }
            PhotoEntitiy[] tPhotoList = new PhotoEntitiy[tCount];
            mPhotoList.Clear();
            for (int i = 1; i <= tCount; i++)
            {
                tPhotoList[i - 1] = new PhotoEntitiy();
                tPhotoList[i - 1].id = i;
                tPhotoList[i - 1].img = Pics[i - 1];
                tPhotoList[i - 1].page = Indexs[i - 1];
            }
            foreach (PhotoEntitiy tPho in tPhotoList)
            {
                mPhotoList.Add(tPho);
            }
        }

        public void DeleteLocation()
        {
            _Locationitem.SetActive(false);
        }
        /// <summary>
        /// Looks the code up in the tab-separated _ContryList text. Lines are split on CR and LF,
        /// and lines starting with '#' or a tab and blank lines are skipped. A line whose first
        /// column equals the code gives its second column; the last matching line wins, and no
        /// match returns an empty string.
        /// </summary>
        public string GetContryName(int contryCode)
        {
            string tContry = string.Empty;
            char[] tSep = new char[] { '\r', '\n' };
            string[] tContryLines = _ContryList.text.Split(tSep);
            foreach (var tLine in tContryLines)
            {
                if (tLine.StartsWith("#") || tLine.StartsWith("\t") || tLine == string.Empty)
                    continue;
                var localizeString = tLine.Split("\t"[0]);
                if (localizeString[0] == contryCode.ToString())
                {
                    tContry = localizeString[1];
                }
            }
            return tContry;
        }

        /// <summary>
        /// Takes the year difference and subtracts one if this year's birthday has not come yet.
        /// Example: a difference of 24, with the current month equal to the birth month and today
        /// one day before the birth day, gives 23.
        /// </summary>
        private string GetAge(int playerYear, int playerMonth, int playerDay)
        {
            int age = 0;
            int nowYear = DateTime.Now.Year;
            int nowMonth = DateTime.Now.Month;
            int nowsDay = DateTime.Now.Day;
            age = nowYear - playerYear;
            if (nowMonth < playerMonth || (nowMonth == playerMonth && nowsDay < playerDay))
            {
                age--;
            }
            return age.ToString();
        }

        /// <summary>
        /// Forces a garbage collection before asking Unity to unload assets that are no longer
        /// referenced.
        /// </summary>
        private void ReleaseMemory()
        {
            GC.Collect(); Resources.UnloadUnusedAssets();
        }

    }
}
