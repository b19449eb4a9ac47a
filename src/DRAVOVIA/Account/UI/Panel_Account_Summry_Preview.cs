/*
 * Fills a read-only profile preview from plain strings and six image byte arrays passed to Init.
 * Empty strings clear their labels. Some fields are hidden instead of shown, such as the age, the
 * darts-age suffix and the location row. The country flag and name come from the stored user
 * country code rather than from Init's arguments. The name is looked up in a tab-separated text
 * asset. After loading the pictures, Init resizes them and forces a garbage collection plus an
 * unload of unused assets.
 */
using static Conster;
using TeldaDor;
using static TeldaDor.GM;
using TeldaDor.NGUI;
using System;
using UnityEngine;

namespace DRAVOVIA.Account.UI
{
    public class Panel_Account_Summry_Preview : AirPanel
    {
        public URLTexture[] _Pic;
        public UILabel _Profile;
        public UISprite _Gender;
        public UILabel _Birth;
        public UILabel _Location;
        public GameObject _Locationitem;
        public UILabel _DartsAge;
        public UILabel _DartsAgeSet;
        public UILabel _Age;
        public UILabel _Ageset;
        public FlagObject _Flag;
        public UILabel _ContryLabel;
        /// <summary>
        /// Text asset with one country per line, written as code, a tab, then the name;
        /// GetContryName parses it.
        /// </summary>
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
        /// The image arguments map in order onto _Pic[0] to _Pic[5], so _Pic must hold at least six
        /// entries.
        /// </summary>
        public void Init(string introduce, string gender, string birthday, string address, string playAge, string manufactor, string shape, string likeGame, string dartsArea, string likePlayer,
            string playWeek, string playTime, byte[] image1, byte[] image2, byte[] image3, byte[] image4, byte[] image5, byte[] image6)
        {
            _Profile.text = introduce == string.Empty ? string.Empty : introduce;
            _Gender.spriteName = gender;
            _Flag.Load(DBM.UserEntity.countryCode);
            _ContryLabel.text = GetContryName(DBM.UserEntity.countryCode);

            GetBirthDay(birthday);
            GetLocation(address);

            _DartsAge.text = playAge == string.Empty ? string.Empty : playAge;

            // The suffix label is hidden when no play age is given and for the two boundary
            // answers, whose text already reads as a full phrase.
            if (playAge == string.Empty)
            {
                _DartsAgeSet.alpha = 0;
            }
            else
            {
                _DartsAgeSet.alpha = 1;
                if (_DartsAge.text == "less 1 year" || _DartsAge.text == "more than 20 year")
                {
                    _DartsAgeSet.alpha = 0;
                }
            }


            // Two maker names are replaced by Latin names before use, because the same string
            // names the logo under Textures/FactoryLogos.
            if (manufactor == "神ダーツ")
            {
                manufactor = "KamiDarts";
            }
            else if (manufactor == "火の鳥")
            {
                manufactor = "Hinotori";
            }

            _Fav_Factory.text = manufactor;
            _Factory_Logo.mainTexture = Resources.Load("Textures/FactoryLogos/" + manufactor) as Texture;
            // If a logo texture exists it replaces the text label. If none is found, the text
            // label is shown instead, and it carries the maker name.
            if (_Factory_Logo.mainTexture != null)
            {
                _Fav_Factory.gameObject.SetActive(false);
                _Factory_Logo.MakePixelPerfect();
            }
            else
            {
                _Fav_Factory.gameObject.SetActive(true);
            }

            // Both an empty value and the literal "None" clear the label; any other value is used
            // as a localization key.
            if (shape == string.Empty)
            {
                _Fav_Shap.text = string.Empty;
            }
            else if (shape == "None")
            {
                _Fav_Shap.text = string.Empty;
            }
            else
            {
                _Fav_Shap.GetComponent<UILocalize>().Localize(shape);
            }

            _Fav_Game.text = likeGame == string.Empty ? string.Empty : likeGame;
            _Fav_Area.text = dartsArea == string.Empty ? string.Empty : dartsArea;
            _Fav_Player.text = likePlayer == string.Empty ? string.Empty : likePlayer;

            // Same rule as the shape field: empty or "None" clears the label, and anything else is
            // localized.
            if (playWeek == string.Empty)
            {
                _Online_Day.text = string.Empty;
            }
            else if(playWeek == "None")
            {
                _Online_Day.text = string.Empty;
            }
            else
            {
                _Online_Day.GetComponent<UILocalize>().Localize(playWeek);
            }

            _Online_Clock.text = playTime == string.Empty ? string.Empty : playTime;

            _Pic[0].LoadPic(image1);
            _Pic[1].LoadPic(image2);
            _Pic[2].LoadPic(image3);
            _Pic[3].LoadPic(image4);
            _Pic[4].LoadPic(image5);
            _Pic[5].LoadPic(image6);


            ShowPhoto();

            ReleaseMemory();
        }

        /// <summary>
        /// Expects an eight-digit yyyyMMdd string. For example, "19900315" becomes the text
        /// "1990.03.15", and its parts are passed to GetAge. An empty string clears both labels and
        /// hides the age suffix.
        /// </summary>
        private void GetBirthDay(string birthday)
        {
            var time = new string[3];
            if (birthday != string.Empty)
            {
                time[0] = birthday.Substring(0, 4);
                time[1] = birthday.Substring(4, 2);
                time[2] = birthday.Substring(6, 2);
                _Birth.text = time[0] + "." + time[1] + "." + time[2];
                _Age.text = GetAge(int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2]));
                _Ageset.alpha = 1;
            }
            else
            {
                _Birth.text = string.Empty;
                _Age.text = string.Empty;
                _Ageset.alpha = 0;
            }
        }

        /// <summary>
        /// The location row is shown only for the eight country codes listed; every other code
        /// hides it, while the address text is set either way.
        /// </summary>
        private void GetLocation(string address)
        {
            _Location.text = address == string.Empty ? string.Empty : address;

            if (DBM.UserEntity.countryCode == 1156)
            {
                _Locationitem.SetActive(true);
            }
            else if (DBM.UserEntity.countryCode == 1392)
            {
                _Locationitem.SetActive(true);
            }
            else if (DBM.UserEntity.countryCode == 1840)
            {
                _Locationitem.SetActive(true);
            }
            else if (DBM.UserEntity.countryCode == 1410)
            {
                _Locationitem.SetActive(true);
            }
            else if (DBM.UserEntity.countryCode == 1344)
            {
                _Locationitem.SetActive(true);
            }
            else if (DBM.UserEntity.countryCode == 1158)
            {
                _Locationitem.SetActive(true);
            }
            else if (DBM.UserEntity.countryCode == 1458)
            {
                _Locationitem.SetActive(true);
            }
            else if (DBM.UserEntity.countryCode == 1702)
            {
                _Locationitem.SetActive(true);
            }
            else
            {
                _Locationitem.SetActive(false);
            }
        }
        /// <summary>
        /// Subtracts the birth year from the current year, then removes one if this year's birthday
        /// hasn't come yet. For a birthday in month 3 day 15 and a current date of month 3 day 14,
        /// a year difference of 34 becomes 33.
        /// </summary>
        private string GetAge(int playerYear, int playerMonth, int playerDay)
        {
            var age = 0;
            var nowYear = DateTime.Now.Year;
            var nowMonth = DateTime.Now.Month;
            var nowDay = DateTime.Now.Day;

            age = nowYear - playerYear;

            if (nowMonth < playerMonth || (nowMonth == playerMonth && nowDay < playerDay))
            {
                age--;
            }

            return age.ToString();
        }
        /// <summary>
        /// Skips lines that start with "#" or a tab and empty lines, the last of which come from
        /// splitting on both '\r' and '\n'. A line "1\tName" gives "Name" for code 1. The last
        /// matching line wins, and an empty string is returned when none matches.
        /// </summary>
        public string GetContryName(int contryCode)
        {
            var contryName = string.Empty;
            var lineSplit = new char[] { '\r', '\n' };
            var txt = _ContryList.text.Split(lineSplit);

            foreach (var line in txt)
            {
                if (line.StartsWith("#") || line.StartsWith("\t") || line == string.Empty)
                {
                    continue;
                }
                var tArr = line.Split("\t"[0]);

                if (tArr[0] == contryCode.ToString())
                {
                    contryName = tArr[1];
                }
            }

            return contryName;
        }

        /// <summary>
        /// Fixed aspect is set before the size, so each of the six photos is shown in a 500 by 500
        /// box.
        /// </summary>
        private void ShowPhoto()
        {
            for (int i = 0; i < 6; i++)
            {
                _Pic[i].Photo.fixedAspect = true;
                _Pic[i].Photo.width = 500;
                _Pic[i].Photo.height = 500;
            }
        }
        /// <summary>
        /// Runs after six pictures are loaded from bytes; it forces a collection and then releases
        /// assets no longer referenced.
        /// </summary>
        private void ReleaseMemory()
        {
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }
    }
}
