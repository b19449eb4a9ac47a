/*
 * Drives a ranking screen: three category buttons, a scrolling ranking list and a row for the
 * current player's own rank. Start wires the buttons and registers netDataCallback with
 * PlayDataNetManager. A click stores its category in the static CurrentCategoryTag and requests
 * data for it and the static CurrentItemTag. When data arrives, the callback swaps the item-type
 * panel for the list, highlights the chosen button, fills the list and then the player's row.
 * Because both tags are static, every instance shares them.
 */
using TeldaDor;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVOVIA.Data.UI
{
    public class RankingUILayer : AirPanel
    {
        public Button BtnCountry;
        public Button BtnGroup;
        public Button BtnGlobal;

        public Sprite NormalSprite;
        public Sprite SelectedSprite;

        public RankingListScrollLayer ScrollLayer;

        public GameObject MyRankLayer;

        /// <summary>
        /// Starts at COUNTRY; setBtnBg, setMyRank and every request read it.
        /// </summary>
        public static RankingCategoryTag CurrentCategoryTag = RankingCategoryTag.COUNTRY;

        public static RankingItemTag CurrentItemTag;
        public RankingTypeUILayer PanelBtnType;
                              
        public GameObject PanelList;

        public Image _MyImage;
        public Image _Code;

        public Text _RanKingTitle;
        /// <summary>
        /// Title language keys, 16 entries, indexed by the integer value of CurrentItemTag in
        /// setMyRank.
        /// </summary>
        private string[] mRankingTitle= new string[16]{
                    "ZeroOneGame","STANDARDCR",
                    "COUNTUP","CRCOUNTUP","HALFIT","SHOOTFORCE",
                    "Black","Ton80","Bed","Horse",
                    "High","Hat","Low","D-BULL","S-BULL","HyperBull"};
        public RankingUILayer() { }

        public void Start()
        {
            BtnCountry.onClick.AddListener(onBtnCountryClick);
            BtnGroup.onClick.AddListener(onBtnGroupClick);
            BtnGlobal.onClick.AddListener(onBtnGlobalClick);

            // Plain assignment replaces any callback registered earlier, so only the latest layer
            // is told when ranking data arrives.
            PlayDataNetManager.Instance.RankingCallback = netDataCallback;

            // The item-type buttons show and the list stays hidden until netDataCallback reverses
            // this.
            PanelBtnType.gameObject.SetActive(true);
	        PanelList.SetActive(false);

            if (PrefsUtil.IphoneXSupported)
            {
                // Shrinks the list in x and y; z stays 1 so the transform remains invertible.
                ScrollLayer.gameObject.transform.localScale = new Vector3(0.93f, 0.93f, 1);
            }
        }

        public override void GoBack()
        {
            base.GoBack();
            GM.PM.GetPage<Panel_MyData_Base>().GoBack();
        }

        private void netDataCallback()
        {
            PanelBtnType.gameObject.SetActive(false);
            PanelList.SetActive(true);
            setBtnBg();
            ScrollLayer.initDatas();
            setMyRank();
        }

        /// <summary>
        /// Gives SelectedSprite to the button matching CurrentCategoryTag and NormalSprite to the
        /// other two, so at most one looks selected.
        /// </summary>
        private void setBtnBg()
        {
            Image bgimage = BtnCountry.gameObject.GetComponent<Image>();
            if (CurrentCategoryTag != RankingCategoryTag.COUNTRY)
            {
                bgimage.sprite = NormalSprite;
            }
            else
            {
                bgimage.sprite = SelectedSprite;
            }
            bgimage = BtnGroup.gameObject.GetComponent<Image>();
            if (CurrentCategoryTag != RankingCategoryTag.GROUP)
            {
                bgimage.sprite = NormalSprite;
            }
            else
            {
                bgimage.sprite = SelectedSprite;
            }
            bgimage = BtnGlobal.gameObject.GetComponent<Image>();
            if (CurrentCategoryTag != RankingCategoryTag.GLOBAL)
            {
                bgimage.sprite = NormalSprite;
            }
            else
            {
                bgimage.sprite = SelectedSprite;
            }
        }

        private void setMyRank()
        {
            RankingData myData = PlayDataNetManager.Instance.getMyRank(CurrentCategoryTag, CurrentItemTag);
            // Relies on the hierarchy order of three Text children: name, rank and weekly value at
            // indices 0, 1 and 2.
            Text[] texts = MyRankLayer.GetComponentsInChildren<Text>();
            if (texts != null)
            {
                if (texts.Length == 3)
                {
                    texts[1].text = myData.order + string.Empty;                
                    texts[0].text = myData.name;
                    texts[2].text = myData.weekVal;

                    // For items other than A01_GAME and CRICKET the weekly value is parsed and
                    // reformatted. Zero is written as "0" because "##.#" drops every optional
                    // digit and would print nothing, while 12.34 becomes "12.3" and 0.5 becomes
                    // ".5".
                    if ((CurrentItemTag != RankingItemTag.A01_GAME) && (CurrentItemTag != RankingItemTag.CRICKET))
                    {
                        float val = float.Parse(myData.weekVal);
                        
                        if (val == 0)
                        {
                            texts[2].text = "0";
                        }
                        else
                        {
                            texts[2].text = val.ToString("##.#");
                        }
                        
                    }
                }

                // A weekly value of "0" or the raw "0.00" clears the rank number, so a player
                // without a score shows no place.
                if (texts[2].text == "0" || texts[2].text == "0.00")
                {
                    texts[1].text = string.Empty;
                }
            }

            PlayerEntity mPlayer = GM.DBM.CurrentPlayer;

            if (_MyImage != null)
            {
                ImageManager.Instance.getImage(
                    sprite =>
                    { 
                        // Checks both, as Unity objects test false once destroyed and a load may
                        // deliver no sprite.
                        if (_MyImage && sprite)
                        {
                            _MyImage.sprite = sprite;
                        }
                    }, 
                    mPlayer.imagePass,
                    50
                    );
            }

            string codeString = GM.DBM.CurrentPlayer.countryCode.ToString();
            // The flag path is built from the country code, so code 81 ends in flags/81.png.
            string strPath = string.Format("/style/images/flags/{0}.png", codeString);
            ImageManager.Instance.getImage(
                sprite =>
                {
                    if (_Code && sprite)
                    {
                        _Code.sprite = sprite;
                    }
                },
                strPath,
                50
             );

                Log.w("int)CurrentItemTag:" + (int)CurrentItemTag);
            _RanKingTitle.text = GM.DBM.CheckLanguageData(mRankingTitle[(int)CurrentItemTag]);
            

        }

        private void onBtnCountryClick()
        {
            onSortClick(RankingCategoryTag.COUNTRY);
        }

        private void onBtnGroupClick()
        {
            onSortClick(RankingCategoryTag.GROUP);
        }

        private void onBtnGlobalClick()
        {
            onSortClick(RankingCategoryTag.GLOBAL);
        }
        
        /// <summary>
        /// Stores the category before requesting, so the callback highlights and ranks by the new
        /// category.
        /// </summary>
        private void onSortClick(RankingCategoryTag tag)
        {
            CurrentCategoryTag = tag;
            PlayDataNetManager.Instance.requestRankingData(CurrentCategoryTag, CurrentItemTag);
	    }
    }
}
