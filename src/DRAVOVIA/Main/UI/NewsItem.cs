/*
 * Fills one news slide from a news entity and works out from its countryCode whether the slide
 * carries a link and a banner text for the user's country. Init sets the date, starts the image
 * load and hides the link button, then parses countryCode. OnItemClick later acts on the link Init
 * chose: it either opens a web address or jumps to an in-app page.
 */
using UnityEngine;
using static GBEntities;
using TeldaDor;

namespace DRAVOVIA.Main.UI
{
    public class NewsItem : MonoBehaviour
    {
        

        public UILabel _Lab_Date;

        public TeldaDor.NGUI.URLTexture _Tex_Img;

        public GameObject _LinkButton;

        public GameObject _TxtBanner;

        public UILabel _Lab_Info;

        public GBEntities.NewsEntity NewsEntity { get; set; }

        /// <summary>
        /// Stays null when countryCode lacks the three-part form, and OnItemClick then does
        /// nothing.
        /// </summary>
        string mLink = null;
        int mCountryCode = 0;

        string mButtonInfo = null;

        public void Init(GBEntities.NewsEntity news)
        {
            NewsEntity = news;
            _Lab_Date.text = news.date;
            _Tex_Img.LoadPic(news.img);
            _LinkButton.SetActive(false);

            if (news.countryCode.Length == 0) {
                return;
            }

            if (!news.countryCode.Contains(";")) {
                return;
            }

            // Expected form is three semicolon parts, each a comma list aligned by position:
            // codes;links;titles. Example "81,9999;12,34;A,B": a user in country 81 gets link "12"
            // and title "A", and a user in country 7 falls back to the 9999 entry, "34" and "B".
            string[] countryCodeArray = news.countryCode.Split(';');

            if(countryCodeArray.Length > 2) {
                string codes = countryCodeArray[0];
                string links = countryCodeArray[1];
                string buttontitles = countryCodeArray[2];

                mLink = string.Empty;
                mButtonInfo = string.Empty;

                int j = 0;
                bool isCountryCode = false;
                bool isAllCountry = false;

                string[] ar = codes.Split(',');
                // There is no break here, so if the user's code appears twice the last match wins.
                foreach (string str in ar) {
                    if (GM.DBM.UserEntity.countryCode == int.Parse(str)) {
                        isCountryCode = true;
                        mLink = links.Split(',')[j];
                        mButtonInfo = buttontitles.Split(',')[j];
                    }

                    if (int.Parse(str) == 9999) {
                        isAllCountry = true;
                    }
                    j++;
                }

                // The catch-all 9999 entry is used only when the user's own code is absent from
                // the list.
                if (!isCountryCode && isAllCountry) {
                    j = 0;
                    foreach (string str in ar) {
                        if (int.Parse(str) == 9999) {
                            mLink = links.Split(',')[j];
                            mButtonInfo = buttontitles.Split(',')[j];
                            break;
                        }
                        j++;
                    }
                }

                if (mLink.Equals(string.Empty)) {
                    _LinkButton.SetActive(false);
                } else {
                    _LinkButton.SetActive(true);
                }

                if (mButtonInfo.Equals(string.Empty)) {
                    _TxtBanner.SetActive(false);
                } else {
                    _TxtBanner.SetActive(true);
                    _Lab_Info.text = mButtonInfo;
                }
            }            
        }

        public void OnItemClick()
        {
            if (string.IsNullOrEmpty(mLink)) {
                return;
            }
            // The click is recorded against the news id before either branch runs.
            GM.NM.NewsNet.Record(NewsEntity.id);
            // A link containing http opens in the browser. Any other link is parsed as a numeric
            // page id and stored as the UIJumpTarget config, then the news panel closes before the
            // home page jumps.
            if (mLink.Contains("http")) {
                Application.OpenURL(mLink);
            } else {
                int id = int.Parse(mLink);
                GM.GJ.AddConfigur("UIJumpTarget", id, false);
                GM.PM.GetPage<Panel_News>().Close();
                GM.PM.GetPage<Panel_Home>().PageJump();
            }
        }
    }
}
