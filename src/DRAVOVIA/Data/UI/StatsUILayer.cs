/*
 * Drives a rating and statistics screen that switches between two score views: an "80%" view
 * tagged ScoreTag.SCORE1 and a "100%" view tagged ScoreTag.SCORE2. Start asks for stats data, and
 * its callback asks for score data, whose callback opens the 80% view. Each view rebuilds the line
 * chart, sets up both StatsBoards and animates the rating. The 80% view chains iTween tweens,
 * located by method name: a meter fill (onUpdateRound), then a crossfade (onCompleteRound), then a
 * rank reveal (beginRaingAnim). The 100% view counts its number up in a coroutine. Tapping the
 * chart toggles a detail list built from two 30-entry data lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TeldaDor;
using DRAVOVIA.Data.UI;
using DRAVOVIA.Main.UI.PlayerData;

namespace DRAVOVIA.Data.UI
{
    /// <summary>
    /// A stats page layer; its own GoBack also backs out the Panel_MyData_Base page.
    /// </summary>
    public class StatsUILayer : AirPanel
    {
        public Text _TxtTitle;
        public Button _BtnRattingList;
        public StatsBoard _01StatsBoard;
        public StatsBoard _CRStatsBoard;

        /// <summary>
        /// Seconds of tween time per unit of meter fill; with the default of 1, a fill of 0.5
        /// animates over 0.5 s.
        /// </summary>
        public float _MeterSpeed = 1;
        public Image _Btn_Stats100;
        public Image _Btn_Stats80;
        public Image _Bg;

        /// <summary>
        /// Base meter image filled by the tween; ImgProcessReplace is laid over it at the end with
        /// the final stage's sprite and faded in.
        /// </summary>
        public Image ImgProcess;
        public Image ImgProcessReplace;
        public Sprite[] ProcessSpriteList;

        /// <summary>
        /// Stage whose rating range holds the player's capped rating; set by GrowRating80 and read
        /// by onCompleteRound to pick the final meter sprite.
        /// </summary>
        private RankStageData rankCalData;

        public Text TxtRating;
        public Text TxtRating100;
        public Text TxtRating100_title;
        public Text TxtRating100_title2;
        public Text TxtRank;

        public Image ImgProBg;
        public Image ImgProReplace;
        public Sprite[] ProcessBgSpriteList;

        /// <summary>
        /// Stage currently shown on the meter and head backgrounds while the fill runs; it starts
        /// null and is compared on each tick to detect a stage crossing.
        /// </summary>
        private RankStageData proRaingData;

        //Draw chart
        public GameObject _Pre_PanelDraw;

        //List
        public GameObject _Panel_List;
        public GameObject _Pre_ListItem;
        public RectTransform _01_DetailListContainer;
        public RectTransform _CR_DetailListContainer;

        //HEAD
        public PlayerHeadLayer PlayerHeadLayer;
        public Image PlayerHeadBg;

        public Image PlayerHeadBgRep;
        /// <summary>
        /// Live chart instance, replaced on every view switch; the list rows read its
        /// CurrentScoreTag to choose which value to print, so a chart must exist before the list is
        /// built.
        /// </summary>
        private LineChart mLineChart;
        public Transform _LinChartAnchor;
        public Transform _ListItemContainer;
        public Transform _StatsContainer;

        public GameObject _Panel_Rating80;
        public GameObject _Panel_Rating100;

        public GameObject _RatingLayer80;
        public GameObject _RatingLayer100;

        public PanelDetail _PanelDetail;

        public override void GoBack()
        {
            base.GoBack();
            // Also sends the Panel_MyData_Base page back, so leaving this layer backs out both.
            GM.PM.GetPage<Panel_MyData_Base>().GoBack();

        }
        // Use this for initialization
        void Start()
        {
            // The list panel and the chart share one click handler, so tapping either one toggles
            // the list; the rating button starts on the 80 layer to match the first view shown.
            EventListener.Get(_Panel_List).onClick = onTableListClick;
            _BtnRattingList.onClick.RemoveAllListeners();
            _BtnRattingList.onClick.AddListener(OpenRatingLayer80);
            _Panel_List.SetActive(false);
            TxtRank.gameObject.SetActive(false);

            // The callback requests score data next, and that request ends in On80StatsClick, so
            // nothing is drawn until both replies arrive.
            PlayDataNetManager.Instance.requestStatsData(netDataCallback);

            TxtRating100_title.text = GM.DBM.CheckLanguageData("HandredStats") + " " + GM.DBM.CheckLanguageData("Rating");
            TxtRating100_title2.text = "Max Rating 30.00";

            // When PrefsUtil.IphoneXSupported is set, the rating text is given a smaller font and
            // the stats block is scaled to 0.8.
            if (PrefsUtil.IphoneXSupported)
            {
                TxtRating.fontSize = 40;
                _StatsContainer.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            }

        }

        /// <summary>
        /// Rebuilds the chart for a score tag: destroys the previous chart, then clones the prefab
        /// into the anchor. The tag is set before Init. The clone's name comes from the prefab name
        /// with "(Clone)" appended, and onTableListClick fills the list only for names containing
        /// "PanelDraw".
        /// </summary>
        void CreateDarwPanel(ScoreTag tag)
        {
            if (mLineChart != null)
                Destroy(mLineChart.gameObject);
            Log.i(_LinChartAnchor.GetComponent<RectTransform>().rect.width);
            // The size is written on the prefab before cloning, so the clone takes the anchor's
            // current width and height.
            _Pre_PanelDraw.GetComponent<RectTransform>().sizeDelta = new Vector2(_LinChartAnchor.GetComponent<RectTransform>().rect.width, _LinChartAnchor.GetComponent<RectTransform>().rect.height);
            mLineChart = Instantiate(_Pre_PanelDraw).GetComponent<LineChart>();
            EventListener.Get(mLineChart.gameObject).onClick = onTableListClick;
            mLineChart.transform.SetParent(_LinChartAnchor);
            mLineChart.transform.localPosition = Vector3.one;
            mLineChart.transform.localScale = Vector3.one * 1f;

            mLineChart.CurrentScoreTag = tag;
            mLineChart.Init();
            EventListener.Get(_Pre_PanelDraw).onClick = onTableListClick;
        }

        public void OnReloadClick()
        {
            GM.PM.LoadScene(GM.PM.CurrentSceneName, false);
        }

        /// <summary>
        /// Stops early when OpenIconTip returns true. Otherwise it points the rating button at the
        /// 100 layer, rebuilds the chart and boards with SCORE2, shows the 100 panel and starts the
        /// count-up.
        /// </summary>
        public void On100StatsClick()
        {
            if (GM.PM.GetPage<Panel_MyData_Base>().OpenIconTip())
                return;

            _BtnRattingList.onClick.RemoveAllListeners();
            _BtnRattingList.onClick.AddListener(OpenRatingLayer100);

            CreateDarwPanel(ScoreTag.SCORE2);
            _TxtTitle.text = "100% " + GM.DBM.CheckLanguageData("Stats");

            _Btn_Stats100.color = new Color(1, 0.6862745f, 0.2588235f);
            _Btn_Stats80.color = Color.white;
            _Bg.color = new Color(0.2705882f, 0.2862745f, 1);

            this._01StatsBoard.Init(ScoreTag.SCORE2);
            this._CRStatsBoard.Init(ScoreTag.SCORE2);

            _Panel_Rating80.SetActive(false);
            _Panel_Rating100.SetActive(true);

            StartCoroutine(GrowRating100());

        }

        /// <summary>
        /// Also the score-data callback, so it runs once on load with no OpenIconTip check; it
        /// resets and replays the meter tween each time.
        /// </summary>
        public void On80StatsClick()
        {
            CreateDarwPanel(ScoreTag.SCORE1);

            _BtnRattingList.onClick.RemoveAllListeners();
            _BtnRattingList.onClick.AddListener(OpenRatingLayer80);

            _TxtTitle.text = "80% " + GM.DBM.CheckLanguageData("Stats");
            _Btn_Stats80.color = new Color(1, 0.6862745f, 0.2588235f);
            _Btn_Stats100.color = Color.white;
            _Bg.color = new Color(0.7058824f, 0.454902f, 0.8745098f);

            this._01StatsBoard.Init(ScoreTag.SCORE1);
            this._CRStatsBoard.Init(ScoreTag.SCORE1);

            _Panel_Rating80.SetActive(true);
            _Panel_Rating100.SetActive(false);

            GrowRating80();
        }

        public void OpenRatingLayer80()
        {
            // Opens only when the portrait path lacks "default.png" and the nickname is not "NO
            // NAME"; onTableListClick uses the same guard. OpenRatingLayer100 has no such guard.
            if (GM.DBM.CurrentPlayer.imagePass.Contains("default.png") || GM.DBM.CurrentPlayer.nickname.Equals("NO NAME"))
                return;

            _RatingLayer80.SetActive(true);
        }

        public void OpenRatingLayer100()
        {
            _RatingLayer100.SetActive(true);
        }

        /// <summary>
        /// Resets the meter to empty, finds the stage for the player's rating, converts that rating
        /// to a fill fraction with the stage's raing2pro, and tweens the fill from 0 to that
        /// fraction.
        /// </summary>
        void GrowRating80()
        {
            PlayerHeadBg.sprite = this.PlayerHeadLayer.HeadBgs[0];
            ImgProcessReplace.gameObject.SetActive(false);
            ImgProcess.fillAmount = 0;
            ImgProcess.color = Color.white;

            ImgProBg.sprite = ProcessBgSpriteList[0];

            float calRating = (float)GM.DBM.CurrentPlayer.rating;

            // A rating of 25 becomes 18.99; a rating of exactly 19 is not capped.
            if (calRating > 19)
                calRating = 18.99f;
            // The loop does not break, so if ranges overlap the last matching stage wins; if none
            // match, the previous rankCalData stays.
            for (int i = 0; i < PlayDataConstants.STATS_RANK.Count; i++)
            {
                RankStageData tRank = PlayDataConstants.STATS_RANK[i];
                if (calRating >= tRank.minRating && calRating < tRank.maxRating)
                {
                    rankCalData = tRank;
                }
            }

            float calPro = rankCalData.raing2pro(calRating);
            float calTime = _MeterSpeed * calPro;
            // iTween calls onUpdateRound and onCompleteRound by name, so renaming either method
            // stops the chain without a compile error.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", calPro, "time", calTime, "onupdate", "onUpdateRound", "oncomplete", "onCompleteRound"));
        }
        /// <summary>
        /// Adds 0.7 per frame and then shows the exact target. For a target of 2.0 it shows 0.70,
        /// 1.40 and 2.10, then 2.00. A target of 0 or less skips the loop.
        /// </summary>
        IEnumerator GrowRating100()
        {
            double tR100 = 0;
            double tTarget = GM.DBM.CurrentPlayer.rating2;
            while (tR100 < tTarget)
            {
                tR100 += 0.7f;
                TxtRating100.text = string.Format("{0:N2}", tR100);
                yield return new WaitForEndOfFrame();
            }
            TxtRating100.text = string.Format("{0:N2}", tTarget);
        }

        void netDataCallback()
        {
            PlayerHeadLayer.showData();
            PlayDataNetManager.Instance.requestScoreData(On80StatsClick);
        }

        /// <summary>
        /// Receives the current fill fraction. It finds the stage whose progress range holds that
        /// fraction, converts it back to a rating with pro2rating, and caps the result at the
        /// player's real rating. When the stage changes, it crossfades the backgrounds over 0.7 s.
        /// </summary>
        void onUpdateRound(float value)
        {
            ImgProcess.fillAmount = value;
            RankStageData tProData = null;
            for (int i = 0; i < PlayDataConstants.STATS_RANK.Count; i++)
            {
                RankStageData tRank = PlayDataConstants.STATS_RANK[i];
                if (value >= tRank.minPro && value < tRank.maxPro)
                {
                    tProData = tRank;
                }
            }
            float tNewRating = tProData.pro2rating(value);
            if (tNewRating > (float)GM.DBM.CurrentPlayer.rating)
                tNewRating = (float)GM.DBM.CurrentPlayer.rating;
            TxtRating.text = string.Format("{0:N2}", tNewRating);

            // On the first tick the comparison baseline is STATS_RANK[0].
            if (proRaingData == null)
                proRaingData = PlayDataConstants.STATS_RANK[0];

            if (tProData.stage != proRaingData.stage)
            {
                proRaingData = tProData;
                // Stage numbers are 1-based, so stage 1 uses index 0 of ProcessBgSpriteList and
                // HeadBgs.
                ImgProReplace.sprite = ProcessBgSpriteList[proRaingData.stage - 1];
                PlayerHeadBgRep.sprite = this.PlayerHeadLayer.HeadBgs[proRaingData.stage - 1];
                // The old images fade from 1 to 0 while the replacements fade from 0 to 1;
                // onCompleteProBg then moves the new sprites onto the base images.
                iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.7f, "onupdate", "onUpdateProBg", "oncomplete", "onCompleteProBg"));
                iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.7f, "onupdate", "onUpdateProBgReplace"));
            }

        }
        /// <summary>
        /// At the end of the fill, it overlays the final stage's meter sprite at the same fill
        /// amount and crossfades to it over 0.9 s, with the rank reveal starting alongside.
        /// </summary>
        void onCompleteRound()
        {
            Log.i("onCompleteRound");
            ImgProcessReplace.gameObject.SetActive(true);
            ImgProcessReplace.sprite = ProcessSpriteList[rankCalData.stage - 1];
            ImgProcessReplace.fillAmount = ImgProcess.fillAmount;
            iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.9f, "onupdate", "onUpdatePro"));
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.9f, "onupdate", "onUpdateProReplace"));
            beginRaingAnim();
        }
        void onUpdateProBg(float value)
        {
            //Process bg
            ImgProBg.color = new Color(ImgProBg.color.r, ImgProBg.color.g, ImgProBg.color.b, value);

            //Head bg
            PlayerHeadBg.color = new Color(PlayerHeadBg.color.r, PlayerHeadBg.color.g, PlayerHeadBg.color.b, value);
        }
        /// <summary>
        /// Moves the new stage sprites onto the base images at full alpha and hides the replacement
        /// images again, ready for the next crossing.
        /// </summary>
        void onCompleteProBg()
        {
            ImgProBg.sprite = ProcessBgSpriteList[proRaingData.stage - 1];
            ImgProBg.color = new Color(ImgProBg.color.r, ImgProBg.color.g, ImgProBg.color.b, 1);
            ImgProReplace.color = new Color(ImgProReplace.color.r, ImgProReplace.color.g, ImgProReplace.color.b, 0);

            //Change head bg
            PlayerHeadBg.sprite = this.PlayerHeadLayer.HeadBgs[proRaingData.stage - 1];
            PlayerHeadBg.color = new Color(PlayerHeadBg.color.r, PlayerHeadBg.color.g, PlayerHeadBg.color.b, 1);
            PlayerHeadBgRep.color = new Color(PlayerHeadBgRep.color.r, PlayerHeadBgRep.color.g, PlayerHeadBgRep.color.b, 0);
        }

        void onUpdateProBgReplace(float value)
        {
            //Process bg
            ImgProReplace.color = new Color(ImgProReplace.color.r, ImgProReplace.color.g, ImgProReplace.color.b, value);

            //Head bg
            PlayerHeadBgRep.color = new Color(PlayerHeadBgRep.color.r, PlayerHeadBgRep.color.g, PlayerHeadBgRep.color.b, value);
        }

        void onUpdatePro(float value)
        {
            ImgProcess.color = new Color(ImgProcess.color.r, ImgProcess.color.g, ImgProcess.color.b, value);
        }

        void onUpdateProReplace(float value)
        {
            ImgProcessReplace.color = new Color(ImgProcessReplace.color.r, ImgProcessReplace.color.g, ImgProcessReplace.color.b, value);
        }

        /// <summary>
        /// Shows the player's rank text and tweens 0 to 1 over 0.9 s to move it in.
        /// </summary>
        void beginRaingAnim()
        {
            TxtRank.gameObject.SetActive(true);
            TxtRank.text = GM.DBM.CurrentPlayer.rank;
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.9f, "onupdate", "onUpdateRaingMove"));
        }

        /// <summary>
        /// As value goes from 0 to 1, the rating shrinks from scale 1 to 0.8 and rises by 65, and
        /// the rank grows from 0 to 1. At 0.5: rating scale 0.9, y is the bg height/800 + 32.5,
        /// rank scale 0.5.
        /// </summary>
        void onUpdateRaingMove(float value)
        {
            float calScale = 1f - (value / 1f) * 0.2f;
            TxtRating.gameObject.transform.localScale = new Vector3(calScale, calScale, calScale);

            Vector3 tPos = TxtRating.gameObject.transform.localPosition;
            tPos.y = (ImgProBg.rectTransform.rect.height) / 800f + (value / 1f) * 65;
            TxtRating.gameObject.transform.localPosition = tPos;

            TxtRank.gameObject.transform.localScale = new Vector3(value, value, value);
        }

        /// <summary>
        /// Toggles the list panel and clears every row from both containers; it rebuilds the list
        /// only when the clicked object's name contains "PanelDraw".
        /// </summary>
        public void onTableListClick(GameObject go)
        {
            if (GM.DBM.CurrentPlayer.imagePass.Contains("default.png") || GM.DBM.CurrentPlayer.nickname.Equals("NO NAME"))
                return;

            bool b = _Panel_List.activeSelf;
            _Panel_List.SetActive(!b);
            _PanelDetail.ListBgChange();

            for (int i = 0; i < _01_DetailListContainer.childCount; i++)
            {
                // Destroy takes effect at the end of the frame; showList waits 0.1 s before adding
                // rows.
                Destroy(_01_DetailListContainer.GetChild(i).gameObject);
            }

            for (int i = 0; i < _CR_DetailListContainer.childCount; i++)
            {
                Destroy(_CR_DetailListContainer.GetChild(i).gameObject);
            }

            if (go.name.Contains("PanelDraw"))
            {
                StartCoroutine(showList());
            }
        }

        /// <summary>
        /// Reads indexes 0 to 29 from both data lists, so each list needs at least 30 entries. A
        /// GridLayoutGroup places the rows: width/2.15 and height/15 give two columns of 15 rows.
        /// </summary>
        IEnumerator showList()
        {

            yield return new WaitForSeconds(0.1f);
            StatsScoreDataList stats01 = PlayDataNetManager.Instance.StatsDatas_01;
            int x = 0;
            int y = 0;
            for (int i = 0; i < 30; i++)
            {
                if (i == 15)
                {
                    x++;
                    y = 0;
                }
                StatsScoreData sd = stats01[i];
                Create01Item(sd, x, y);
                y++;
            }

            StatsScoreDataList statscr = PlayDataNetManager.Instance.StatsDatas_CR;
            x++;
            y = 0;

            for (int i = 0; i < 30; i++)
            {
                if (i == 15)
                {
                    x++;
                    y = 0;
                }
                StatsScoreData sd = statscr[i];
                CreateCRItem(sd, x, y);
                y++;
            }

            float tHeight = _01_DetailListContainer.rect.height;
            float tWidth = _01_DetailListContainer.rect.width;

            // For example, a 430×600 container gets 200×40 cells.
            _01_DetailListContainer.GetComponent<GridLayoutGroup>().cellSize = new Vector2(tWidth / 2.15f, tHeight / 15f);

            tHeight = _CR_DetailListContainer.rect.height;
            // The CR grid reuses the 01 container's width, and only its height is read again.
            _CR_DetailListContainer.GetComponent<GridLayoutGroup>().cellSize = new Vector2(tWidth / 2.15f, tHeight / 15f);
        }

        /// <summary>
        /// Clones a row into the 01 container, keeping local layout, and names it by order. The row
        /// shows the order and the value to two decimals: val under SCORE1, val1 otherwise. A
        /// prefab without exactly two Text children is left blank.
        /// </summary>
        void Create01Item(StatsScoreData data, int x, int y)
        {
            GameObject go = Instantiate(_Pre_ListItem);
            go.transform.SetParent(_01_DetailListContainer, false);

            go.name = "Panelitem" + data.order;
            Text[] tDatas = go.GetComponentsInChildren<Text>();
            if (tDatas != null && tDatas.Length == 2)
            {
                tDatas[0].text = data.order + "";
                if (mLineChart.CurrentScoreTag == ScoreTag.SCORE1)
                {
                    tDatas[1].text = string.Format("{0:N2}", data.val);
                }
                else
                {
                    tDatas[1].text = string.Format("{0:N2}", data.val1);
                }
            }
        }

        /// <summary>
        /// Same as Create01Item, but puts the row into the CR container.
        /// </summary>
        void CreateCRItem(StatsScoreData data, int x, int y)
        {
            GameObject go = Instantiate(_Pre_ListItem);
            go.transform.SetParent(_CR_DetailListContainer, false);


            go.name = "Panelitem" + data.order;
            Text[] tDatas = go.GetComponentsInChildren<Text>();
            if (tDatas != null && tDatas.Length == 2)
            {
                tDatas[0].text = data.order + "";
                if (mLineChart.CurrentScoreTag == ScoreTag.SCORE1)
                {
                    tDatas[1].text = string.Format("{0:N2}", data.val);
                }
                else
                {
                    tDatas[1].text = string.Format("{0:N2}", data.val1);
                }
            }
        }
    }

}
